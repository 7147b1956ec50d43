/*
 * Lives on the tip of a plucker tool and pulls matching-tag items. On enter, the patient turns sad
 * with clip 0. A collider-less clone of the item, three times larger, is parented at the tip so it
 * looks held, and the original is hidden. On exit, the patient turns happy with clip 2, and both
 * the held clone and the item are removed. After the last item the patient sprite is restored,
 * toActivate is enabled with a blink, and the tool is replaced by a faded copy. Wound objects
 * passed on exit are revealed once.
 */
using UnityEngine;

public class PluckerScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public Sprite[] patientHappy;
    [Space]
    public Sprite[] patientSad;
    [Space]
    public GameObject[] patients;
    private Sprite originSpr;
    private int patientNr;

    Vector3 originPos;
    // Start is called before the first frame update
    void Start() {
        patientNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;
        // The sprite before plucking, restored after the last item.
        originSpr = patients[patientNr].GetComponent<SpriteRenderer>().sprite;
        originPos = transform.parent.position;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals(gameObject.tag)) {
            patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(0);
            patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientSad[patientNr];
            // The clone becomes this tip's first child, the one destroyed on exit.
            GameObject wasItemDragged = Instantiate(col.gameObject, transform);
            col.GetComponent<SpriteRenderer>().enabled = false;

            // The clone has no collider, so it cannot raise triggers of its own.
            Destroy(wasItemDragged.GetComponent<BoxCollider2D>());
            wasItemDragged.transform.localPosition = Vector3.zero;
            wasItemDragged.transform.localScale *= 3;
        }
    }

    private void OnTriggerExit2D(Collider2D col) {
        if (col.tag.Equals(gameObject.tag)) {
            SoundManager.instance.PlayOneShot(1);
            patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientHappy[patientNr];
            patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(2);
            Destroy(transform.GetChild(0).gameObject);
            // Destroy is deferred, so a count of 1 in the item's parent means this was the last
            // item.
            if (col.transform.parent.childCount - 1 <= 0) {
                patients[patientNr].GetComponent<SpriteRenderer>().sprite = originSpr;
                transform.parent.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(col.gameObject);
                toActivate.GetComponent<BoxCollider2D>().enabled = true;
                BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                GameObject justWasDragged = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);
                justWasDragged.GetComponent<SpriteRenderer>().sortingOrder = 2;
                justWasDragged.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                justWasDragged.GetComponent<BlinkAnimation>().StopBlinkAnim();
                // The held clone is destroyed later that frame, so the copy still carries it under
                // its first child and must drop it.
                if (justWasDragged.transform.GetChild(0).childCount > 0) {
                    Destroy(justWasDragged.transform.GetChild(0).GetChild(0).gameObject);
                }
                Destroy(transform.parent.gameObject);
            }
            Destroy(col.gameObject);
        } else if (col.tag.Equals("Wound")) {
            col.GetComponent<SpriteRenderer>().enabled = true;
            // Removing the collider makes the reveal happen once per wound.
            Destroy(col.gameObject.GetComponent<CircleCollider2D>());
        }
    }
}
