/*
 * While the spray stays over a spot with the same tag, each physics step fades the spot, and a
 * coroutine sprays an effect every half second. An optional steam effect appears after one second.
 * Once the spot's alpha reaches its limit, the step ends. The effects stop, the next tool or
 * button is unlocked and the patient turns happy. A faded copy is left at the start, and the
 * dragged spray is removed. Whether activateFeetEfect is set decides how fast and how far spots
 * fade.
 */
using UnityEngine;

public class SprayScript : MonoBehaviour
{
    public GameObject toActivate;
    [Space]
    public GameObject activateFeetEfect;
    [Space]
    public GameObject steamEffect;
    [Space]
    public GameObject sprayEffect;
    [Space]
    public Sprite[] patientsHappy;
    [Space]
    public GameObject[] patients;
    float lowestAlphaPoint, cleaningSpeed;
    int patientNr;

    Vector3 originPos;

    void Start ()
    {
        patientNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;

        originPos = transform.parent.position;

        // With a feet effect set, a spot fades by 0.005 per step down to 0.15, taking about 170
        // steps from 1. Without one, it fades by 0.0025 down to 0.25, taking about 300 steps.
        if(activateFeetEfect != null)
        {
            cleaningSpeed = 0.005f;
            lowestAlphaPoint = 0.15f;
        }
        else
        {
            cleaningSpeed = 0.0025f;
            lowestAlphaPoint = 0.25f;
        }
	}

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            // The coroutine is started by name and restarts itself. StopAllCoroutines ends the
            // whole chain.
            StartCoroutine("SprayEffect");

            if(steamEffect != null)
            {
                // Invoke runs apart from the coroutines, so leaving the trigger does not cancel
                // the steam that is waiting to appear.
                Invoke("SteamEffect", 1);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);

            if (col.GetComponent<SpriteRenderer>().color.a <= lowestAlphaPoint)
            {
                StopAllCoroutines();
                
                if(steamEffect != null)
                {
                    Destroy(steamEffect);
                }

                // Both values come from the same literal, so the exact comparison reliably picks
                // out feet mode. That is the only mode where the spot itself is destroyed.
                if (lowestAlphaPoint == 0.15f)
                {
                    Destroy(col.gameObject);
                }
         
                GetComponent<BoxCollider2D>().enabled = false;
                Destroy(transform.parent.GetComponent<BoxCollider2D>());

                if (activateFeetEfect != null)
                {
                    activateFeetEfect.SetActive(true);
                }

                // The target can be a UI button, which becomes interactable and plays a patient
                // clip. It can also be a scene tool, which gets its collider back and starts
                // blinking.
                if (toActivate.GetComponent<UnityEngine.UI.Button>() != null)
                {
                    patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(2);
                    toActivate.GetComponent<UnityEngine.UI.Button>().interactable = true;
                }
                else
                {
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                }
                patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientsHappy[patientNr];

                GameObject inst = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);

                inst.GetComponent<BlinkAnimation>().StopBlinkAnim();
                Destroy(inst.GetComponent<BoxCollider2D>());
                Destroy(inst.transform.GetChild(0).gameObject);
                inst.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);

                Destroy(transform.parent.gameObject);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            StopAllCoroutines();
        }
    }

    void SteamEffect()
    {
        steamEffect.SetActive(true);
    }

    System.Collections.IEnumerator SprayEffect()
    {
        SoundManager.instance.PlayOneShot(5);

        // Effects are placed under this object's first child, so they move along with the spray.
        GameObject sprayE = Instantiate(sprayEffect, transform.position, sprayEffect.transform.rotation, transform.GetChild(0));

        if(steamEffect != null)
        {
            // When steam is used, each spray effect appears 0.12 units higher.
            sprayE.transform.position += new Vector3(0, 0.12f, 0);
        }

        yield return new WaitForSeconds(0.5f);
        // The coroutine calls itself again after half a second. One effect is spawned per cycle
        // until the spray leaves the spot or finishes.
        StartCoroutine("SprayEffect");
    }
}
