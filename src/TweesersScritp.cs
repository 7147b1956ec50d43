/*
 * When the tweezers' trigger meets a collider with the same tag, the patient cries and that
 * collider's object is destroyed. toActivate is then shown with its collider on and made the next
 * blinking hint, and tweesersObj's sprite is shown. Finally, the moved parent is replaced by a
 * faded copy with no collider at its start position.
 */
using UnityEngine;

public class TweesersScritp : MonoBehaviour
{
    public GameObject toActivate;
    [Space]
    public GameObject tweesersObj;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientsCry;

    Vector3 originPos;
    int patientsNr;

    void Start()
    {
        // The stored choice counts from 1 and defaults to 1, so subtracting 1 turns it into a
        // 0-based index.
        patientsNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;
        originPos = transform.parent.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            SoundManager.instance.PlayOneShot(24);

            patients[patientsNr].GetComponent<PatientAudioEffectsScript>().PlayClip(1);
            patients[patientsNr].GetComponent<SpriteRenderer>().sprite = patientsCry[patientsNr];

            Destroy(col.gameObject);


            toActivate.SetActive(true);
            BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);

            GameObject clone = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);
            clone.GetComponent<BlinkAnimation>().StopBlinkAnim();
            clone.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            Destroy(clone.GetComponent<BoxCollider2D>());

            tweesersObj.GetComponent<SpriteRenderer>().enabled = true;

            toActivate.GetComponent<BoxCollider2D>().enabled = true;

            Destroy(transform.parent.gameObject);
        }
    }
}
