/*
 * Handles dropping the plate onto a collider with the same tag. It plays a sound, moves the blink
 * hint to toActivate, shows the target's sprite, leaves a faded copy with its collider off at the
 * start position, and destroys itself. Whether FootSparkle is assigned picks the variant. With
 * FootSparkle, the toActivate button becomes clickable and the patient from SceneStartUp on the
 * main camera plays a clip and shows a happy sprite. Without it, only toActivate's collider is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteelPlateScript : MonoBehaviour
{
    public GameObject toActivate;

    [Space]
    public GameObject FootSparkle;
    [Space]
    private Vector3 originPos;
    [Space]
    public Sprite[] patientsHappy;

    private int patientIndex;

    void Start()
    {
        patientIndex = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;
        originPos = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            if (FootSparkle != null)
            {
                SoundManager.instance.PlayOneShot(18);
                
                FootSparkle.SetActive(true);
                toActivate.GetComponent<Button>().interactable = true;

                Camera.main.GetComponent<SceneStartUp>().patients[patientIndex].GetComponent<PatientAudioEffectsScript>().PlayClip(2);
                Camera.main.GetComponent<SceneStartUp>().patients[patientIndex].GetComponent<SpriteRenderer>().sprite = patientsHappy[patientIndex];
            }
            else
            {
                SoundManager.instance.PlayOneShot(12);
                toActivate.GetComponent<BoxCollider2D>().enabled = true;
            }


            BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
            col.GetComponent<SpriteRenderer>().enabled = true;

            GameObject clone = Instantiate(gameObject, originPos, transform.rotation, transform.parent);
            clone.GetComponent<BlinkAnimation>().StopBlinkAnim();
            clone.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            clone.GetComponent<BoxCollider2D>().enabled = false;

            // Retagging the target means later tag checks see it as "Drill" instead of this
            // plate's tag.
            col.tag = "Drill";

            Destroy(gameObject);
        }
    }
}
