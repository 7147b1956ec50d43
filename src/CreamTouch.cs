/*
 * Click handler that CreamScript adds to cream spots. A click sets the chosen patient's happy
 * sprite. A spot with CreamAlpha switches to cream_7, enables the fade and drops only this
 * handler. Any other spot destroys itself. The last one enables toActivate, either as an
 * interactable Button or as a collider plus blink.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreamTouch : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public GameObject footEndEffect;
    [Space]
    public Sprite cream_7;
    private int patientNr;
    [Space]
    public GameObject[] patients = new GameObject[3];
    [Space]
    public Sprite[] patientHappy = new Sprite[3];

    void Start() {
        // PATIENT_CHOOSEN is stored 1-based (default 1), so it is shifted to an array index; 1
        // becomes 0.
        patientNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;
    }

    private void OnMouseDown() {
        if (patients.Length > 0) {
            patients[patientNr].GetComponent<SpriteRenderer>().sprite = patientHappy[patientNr];
        }
        if (gameObject.GetComponent<CreamAlpha>() != null) {
            gameObject.GetComponent<CreamAlpha>().enabled = true;
            GetComponent<SpriteRenderer>().sprite = cream_7;
            // Only this handler is removed, so the spot stays visible with cream_7 while
            // CreamAlpha runs.
            Destroy(GetComponent<CreamTouch>());
        } else {
            // Destroy is deferred, so a child count of 1 means this is the last spot under the
            // parent.
            if (transform.parent.childCount - 1 <= 0) {
                if (toActivate.GetComponent<Button>() != null) {
                    toActivate.GetComponent<Button>().interactable = true;
                } else {
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                }
            }
            Destroy(gameObject);
        }
        
    }
}
