/*
 * Drives a cutting or sewing step done in several strokes. Each time this trigger meets a collider
 * with the same tag, that collider's object is destroyed, the next cutAnimTimer object is shown
 * and cutAnimator is moved forward. Once all timer objects are shown, the next hit finishes the
 * step: cutObj appears, the next tool is enabled and made to blink, a faded copy of the tool is
 * left at its start point and the tool is destroyed. A non-empty Feet array selects the sewing
 * variant, which also changes sprite sorting and hides panels.
 */
using UnityEngine;


public class ScalpelScript : MonoBehaviour
{
    public Animator cutAnimator;

    [Space]
    public GameObject cutObj;
    [Space]
    public GameObject[] cutAnimTimer;
    [Space]
    public GameObject topTools;
    [Space]
    public GameObject[] Feet;
    [Space]
    public GameObject[] secondPanels;
    [Space]
    public GameObject toActivate;
    [Space]
    public GameObject toActivateSecond;
    [Space]
    public GameObject Iodine;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patientCry;

    int patientNr;
    Vector3 originPos;

    float normalizedTime;
    int count;
    int lenghtOfCuts;
    float divider;

    Sprite originSpr;

    void Start()
    {
        // The stored choice counts from 1 and defaults to 1, so subtracting 1 gives a 0-based
        // index into patients and patientCry.
        patientNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;
        // This is the parent's position because the parent is the object that gets moved; the
        // leftover copy is placed here later.
        originPos = transform.parent.position;

        originSpr = patients[patientNr].GetComponent<SpriteRenderer>().sprite;

        lenghtOfCuts = cutAnimTimer.Length;
        // This is the step size for moving the animation. With 3 timers, divider is 1/6.5 ≈ 0.154,
        // so three hits reach about 0.46 and the clip never reaches its end through these steps
        // alone.
        divider = (1f / (lenghtOfCuts + 3.5f));
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientCry[patientNr];
            patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(1);

            if (Iodine != null)
            {
                Iodine.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
            }

            // A full step takes lenghtOfCuts + 1 hits. With 3 timers, hits one to three take the
            // else branch and the fourth hit finishes the step.
            if (count >= lenghtOfCuts)
            {
                cutObj.SetActive(true);
                Destroy(col.gameObject);
                Destroy(cutAnimator.gameObject);

                if (Feet.Length > 0)
                {
                    // This replaces the inspector value of toActivate with the scene's WoolScript
                    // object.
                    toActivate = FindObjectOfType<WoolScript>().gameObject;

                    if (toActivateSecond != null)
                    {
                        Iodine.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                        Iodine.GetComponent<SpriteRenderer>().sortingOrder = 5;

                        toActivateSecond = GameObject.FindGameObjectWithTag("Iodine");

                        toActivateSecond.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                        toActivateSecond.GetComponent<BoxCollider2D>().enabled = true;
                    }

                    for (int i = 0; i < Feet.Length; i++)
                    {
                        patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(0);
                        Feet[i].GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                        Feet[i].GetComponent<SpriteRenderer>().sortingOrder = i;
                        secondPanels[i].SetActive(false);
                    }

                    topTools.SetActive(false);
                    toActivate.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }

                toActivate.GetComponent<BoxCollider2D>().enabled = true;
                if (!toActivate.GetComponent<BlinkAnimation>().enabled)
                {
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                }
                else
                {
                    toActivate.GetComponent<BlinkAnimation>().StartBlinkAnim();
                }

                // The copy has no collider and half alpha, so it stays visible at the start point
                // but no longer reacts to triggers.
                GameObject clone = Instantiate(transform.parent.gameObject, originPos, Quaternion.identity, transform.parent.parent);
                clone.GetComponent<BlinkAnimation>().StopBlinkAnim();
                Destroy(clone.GetComponent<BoxCollider2D>());
                clone.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);

                // This undoes the crying sprite set at the top of this hit.
                patients[patientNr].GetComponent<SpriteRenderer>().sprite = originSpr;

                Destroy(transform.parent.gameObject);
            }
            else
            {
                cutAnimTimer[count].SetActive(true);
                count++;
                Destroy(col.gameObject);

                normalizedTime += divider;

                if (Feet.Length > 0)
                {
                    SoundManager.instance.PlaySoundOnce(15);
                    cutAnimator.Play("SewInAnim", 0, normalizedTime);
                }
                else
                {
                    cutAnimator.Play("FootCutAnim", 0, normalizedTime);
                }
            }
        }
    }
}
