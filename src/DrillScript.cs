/*
 * A drill tool sits on a child of the dragged object. Each plate with the same tag that touches it
 * is shrunk and moved under plateParent, while the chosen patient cries. Only one plate is counted
 * per touch, because its collider is then switched off. On the second plate, the plates animation
 * starts and the tweezers are hidden. The listed plates are destroyed, and a faded copy of the
 * drill's parent is left at its starting point. The next tool is unlocked, the patient's sprite is
 * restored and the dragged drill is removed.
 */
using UnityEngine;

public class DrillScript : MonoBehaviour
{
    public GameObject plateParent;
    [Space]
    public GameObject toActivate;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientsCry;
    [Space]
    public GameObject TweesersObj;
    [Space]
    public GameObject[] plates;

    Vector3 originPos;
    int count;
    float scaleSize;
    int patientsNr;
    Sprite originSpr;

    void Start ()
    {
        // A 1-based patient number with default 1 becomes an index into patients and patientsCry.
        patientsNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;

        originSpr = patients[patientsNr].GetComponent<SpriteRenderer>().sprite;

        // The parent's position is stored because the parent is the object that gets dragged and
        // copied.
        originPos = transform.parent.position;
	}

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            SoundManager.instance.PlayOneShot(17);

            patients[patientsNr].GetComponent<SpriteRenderer>().sprite = patientsCry[patientsNr];
            patients[patientsNr].GetComponent<PatientAudioEffectsScript>().PlayClip(1);

            // Switching the collider off keeps this plate from being counted again when it touches
            // the drill a second time.
            col.GetComponent<BoxCollider2D>().enabled = false;

            // The size of the plate chooses its new scale. A plate at 0.7 becomes 0.5, and one at
            // 0.4 becomes 0.3.
            if(col.transform.localScale.x >= 0.6)
            {
                scaleSize = 0.5f;
            }
            else
            {
                scaleSize = 0.3f;
            }

            col.transform.localScale = Vector3.one * scaleSize;
            col.transform.parent = plateParent.transform;

            // The count belongs to this component alone and is never reset, so exactly two touches
            // finish the step.
            count++;
            if(count >= 2)
            {
                plateParent.GetComponent<Animator>().enabled = true;
                TweesersObj.SetActive(false);
                foreach(GameObject g in plates)
                {
                    Destroy(g);
                }

                GameObject inst = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);

                inst.GetComponent<BlinkAnimation>().StopBlinkAnim();
                inst.GetComponent<BoxCollider2D>().enabled = false;
                inst.GetComponent<SpriteRenderer>().sprite = inst.GetComponent<SwitchSprite>().defaultOther[0];
                inst.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);

                toActivate.GetComponent<BoxCollider2D>().enabled = true;
                BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                patients[patientsNr].GetComponent<SpriteRenderer>().sprite = originSpr;

                Destroy(transform.parent.gameObject);
            }
        }
    }
}
