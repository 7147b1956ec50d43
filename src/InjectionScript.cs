/*
 * An injection dragged over a spot with the same tag starts its animation, makes the patient cry
 * and fades that spot. Leaving the spot stops the fade and sets the patient to the sad state. A
 * fully faded spot is destroyed. If it was the last spot under its parent, a faded copy of the
 * injection stays at the start, the next tool is unlocked and the dragged injection is removed.
 * The patient objects come from SceneStartUp on the main camera.
 */
using UnityEngine;

public class InjectionScript : MonoBehaviour
{
    public GameObject toActivate;

    [Space]
    public Sprite[] patientSad;
    [Space]
    public Sprite[] patientCry;

    int patientNr;
    Vector3 originPos;

    private void Start()
    {
        // A 1-based patient number with default 1 indexes the patient arrays and both sprite
        // arrays.
        patientNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;
        originPos = transform.parent.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            SoundManager.instance.PlayOneShot(25);

            Camera.main.GetComponent<SceneStartUp>().patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(1);
            Camera.main.GetComponent<SceneStartUp>().patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientCry[patientNr];

            transform.parent.GetComponent<Animator>().SetTrigger("Start");
            StartCoroutine(ReduceAlpha(col.gameObject));
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            Camera.main.GetComponent<SceneStartUp>().patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(0);
            Camera.main.GetComponent<SceneStartUp>().patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientSad[patientNr];

            // Stopping the fade leaves the spot at its partial alpha. Entering again starts a new
            // fade from that alpha.
            StopAllCoroutines();
            // Resetting Start first keeps a queued Start trigger from firing again after End.
            transform.parent.GetComponent<Animator>().ResetTrigger("Start");
            transform.parent.GetComponent<Animator>().SetTrigger("End");
        }
    }

    System.Collections.IEnumerator ReduceAlpha(GameObject spot)
    {
        while (spot.GetComponent<SpriteRenderer>().color.a >= 0.1f)
        {
            yield return new WaitForEndOfFrame();
            // The alpha drops by 0.025 once per frame. From 1, it falls to about 0.15 after
            // roughly 34 frames.
            spot.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.025f);

            if (spot.GetComponent<SpriteRenderer>().color.a <= 0.15f)
            {
                Camera.main.GetComponent<SceneStartUp>().patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(0);
                Camera.main.GetComponent<SceneStartUp>().patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientSad[patientNr];

                Destroy(spot);
                break;
            }
            
        }

        // Destroy happens after the frame, so the spot still counts as a child here. A count of 1
        // means this was the last spot.
        if(spot.transform.parent.childCount-1 <= 0)
        {
            Destroy(transform.parent.GetComponent<BoxCollider2D>());

            // The copy is made after the parent's collider has been removed, so it cannot be
            // dragged.
            GameObject inst = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent) ;

            inst.GetComponent<BlinkAnimation>().StopBlinkAnim();
            Destroy(inst.GetComponent<BoxCollider2D>());
            inst.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);

            toActivate.GetComponent<BoxCollider2D>().enabled = true;
            BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);

            Destroy(transform.parent.gameObject);
        }
        // Detached now, the spot is not counted by another one that fades out in the same frame.
        spot.transform.SetParent(null);
    }
}
