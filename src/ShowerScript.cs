/*
 * Two-phase shower head on a child of the draggable shower. In the first phase, overlap with a
 * same-tag object runs a timer (5 seconds when left at 0). When it expires, the shower is replaced
 * by a copy already in phase two and toActivateFirst is enabled. In phase two, water drops are
 * shown and each spot fades until removed; the last one enables toActivateSecond and respawns the
 * shower again. ShowerST objects fade more slowly and are then hidden and retagged Other.
 * ShowerSetUp builds the respawned copy and depends on the head being the parent's second child.
 */
using UnityEngine;

public class ShowerScript : MonoBehaviour {

    public GameObject toActivateFirst;
    public GameObject toActivateSecond;
    [Space]
    public GameObject waterDropsObj;
    [Space]
    public float timer;
    [Space]
    public bool secondTime;

    private Vector3 originPos;
    private GameObject dirtyStuffTag;
    // Start is called before the first frame update
    void Start() {
        originPos = transform.parent.position;
        // Zero means no inspector value, so the default of 5 seconds is used.
        if(timer == 0) {
            timer = 5;
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
        // Passing over soap or towel spots reveals them and starts their drop behaviour if they
        // have one.
        if (col.tag.Equals("Soap") || col.tag.Equals("Towel")) {
            col.GetComponent<SpriteRenderer>().enabled = true;

            if (col.GetComponent<WaterDrop>() != null) {
                col.GetComponent<WaterDrop>().enabled = true;
            }
        }
    }

    void OnTriggerStay2D(Collider2D col) {
        if (col.tag.Equals(gameObject.tag)) {
            if (!secondTime) {
                // Counts only while a matching object overlaps; inside a physics callback
                // deltaTime is the fixed step, so this measures seconds of contact.
                timer -= Time.deltaTime;
                if (timer <= 0) {
                    ShowerSetUp();
                    secondTime = true;
                    toActivateFirst.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivateFirst);
                    // The parent is replaced by the copy from ShowerSetUp, which already has
                    // secondTime set.
                    Destroy(transform.parent.gameObject);
                }
            } else {
                if (!waterDropsObj.activeInHierarchy) {
                    waterDropsObj.SetActive(true);
                }

                // Fades 0.05 per physics step per spot; from alpha 1 it drops below 0.2 after
                // about 17 steps.
                col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.05f);
                if (col.GetComponent<SpriteRenderer>().color.a < 0.2f) {
                    // Deferred Destroy keeps this spot in the count, so a value of 1 means it is
                    // the last one.
                    if (col.transform.parent.childCount - 1 <= 0) {
                        toActivateSecond.GetComponent<BoxCollider2D>().enabled = true;
                        BlinkAnimation.instance.ActivateNextBlinkAnim(toActivateSecond);
                        // Unless a towel follows, the drops are retagged Soap for the next soap
                        // pass.
                        if (!toActivateSecond.tag.Equals("Towel")) {
                            for (int i = 0; i < waterDropsObj.transform.childCount; i++) {
                                waterDropsObj.transform.GetChild(i).tag = "Soap";
                            }
                        }
                        ShowerSetUp();
                        Destroy(col.gameObject);
                        Destroy(transform.parent.gameObject);
                    }
                    if (col.gameObject != null) {
                        Destroy(col.gameObject);
                        // Detached now, the spot is not counted by another one cleared in the same step.
                        col.transform.SetParent(null);
                    }

                }
            }
        } else if (col.tag.Equals("ShowerST")) {
            // Slower fade, 0.01 per step. Retagging to Other stops this branch once alpha reaches
            // 0.1.
            col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.01f);
            if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f) {
                dirtyStuffTag = col.gameObject;
                col.tag = "Other";
                col.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Stops the looping sound, then places a faded, non-interactive copy of the shower at its
    /// start position with the same name. The copy's head (child 1) is marked secondTime; child 0
    /// is hidden, and blink and the collider are off until a later step enables them.
    /// </summary>
    void ShowerSetUp() {
        SoundManager.instance.StopSound();
        GameObject justWasDragged = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);
        justWasDragged.GetComponent<BlinkAnimation>().StopBlinkAnim();
        justWasDragged.GetComponent<BlinkAnimation>().enabled = false;
        // Instantiate appends a suffix to the name; restoring it keeps name-based checks elsewhere
        // working.
        justWasDragged.name = transform.parent.name;
        justWasDragged.transform.GetChild(1).GetComponent<ShowerScript>().secondTime = true;
        justWasDragged.transform.GetChild(0).gameObject.SetActive(false);
        justWasDragged.GetComponent<BoxCollider2D>().enabled = false;
        justWasDragged.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        justWasDragged.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }
}
