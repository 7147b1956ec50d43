/*
 * Soap or towel tool that rubs away matching-tag spots while overlapping them. Each spot fades by
 * cleaningSpeed per physics step and is deactivated near zero alpha. count starts at the number of
 * waterBubbles children and finishes the step at zero. Finishing hands off to toActivate (or the
 * shower if unset), resets the water bubbles as hidden Towel targets, and swaps the tool for a
 * faded copy. Touching other Shower-tagged objects loops a sound and sprays bubbles through a
 * gated coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoapScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public float cleaningSpeed;
    [Space]
    public GameObject bubbles;
    [Space]
    public GameObject waterBubbles;
    [Space]
    public GameObject bubbleParent;

    private int count;
    Vector3 originPos;
    private GameObject showerTag;
    private bool pedicureSceneCheck;
    private bool canSpawnBubbles = true;

    void Start() {
        originPos = transform.position;
        // Assumes one matching spot per waterBubbles child; the step ends after that many are
        // cleared.
        count = waterBubbles.transform.childCount;
        if (SceneManager.GetActiveScene().name.Equals(Const.PEDICURE)) {
            pedicureSceneCheck = true;
        }
    }

    void OnTriggerStay2D(Collider2D col) {
        if (col.tag.Equals(tag)) {
            if(tag.Equals("Towel")) {
                // Only the towel plays its clip here; the soap's sound comes from the shower
                // branch below.
                SoundManager.instance.PlaySoundOnce(7);
            }
            col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, cleaningSpeed);
            // Example: with cleaningSpeed 0.05 a spot at alpha 1 is gone after about 18 steps.
            // Deactivating it stops further triggers, so each spot is counted once.
            if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f) {
                col.gameObject.SetActive(false);

                count -= 1;
                if (count <= 0) {
                    if (showerTag != null) {
                        // The last Shower object touched is retagged ShowerST, which ShowerScript
                        // then fades out.
                        showerTag.tag = "ShowerST";
                    }
                    if (toActivate == null) {
                        // With no target set, the next step is the parent of the first
                        // ShowerScript found.
                        toActivate = FindObjectOfType<ShowerScript>().transform.parent.gameObject;
                    }
                    GetComponent<BoxCollider2D>().enabled = false;
                    GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                    GetComponent<SpriteRenderer>().sortingOrder = 2;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);

                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    toActivate.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                    if (waterBubbles != null) {
                        waterBubbles.SetActive(false);
                        // Each drop is reset to an opaque, hidden, inactive-drop Towel target,
                        // ready for the towel pass; ShowerScript reveals them on contact.
                        for (int i = 0; i < waterBubbles.transform.childCount; i++) {
                            waterBubbles.transform.GetChild(i).gameObject.SetActive(true);
                            waterBubbles.transform.GetChild(i).GetComponent<WaterDrop>().enabled = false;
                            waterBubbles.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
                            waterBubbles.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                            waterBubbles.transform.GetChild(i).tag = "Towel";
                        }
                    }

                    SoundManager.instance.StopSound();
                    // Stops any pending bubble coroutine before the object is destroyed.
                    StopAllCoroutines();
                    GameObject justWasDragged = Instantiate(gameObject, originPos, gameObject.transform.rotation, gameObject.transform.parent);
                    justWasDragged.GetComponent<BlinkAnimation>().StopBlinkAnim();
                    justWasDragged.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                    justWasDragged.GetComponent<SpriteRenderer>().sortingOrder = 2;

                    justWasDragged.name = gameObject.name;
                    Destroy(gameObject);
                }
            }
        } else if (col.tag.Equals("Shower") && !col.name.Contains("Shower") && !col.name.Contains("Bubbles")) {
            if (gameObject.tag.Equals("Soap")) {
                SoundManager.instance.PlayLoopingSound(3);
            } else {
                SoundManager.instance.PlayLoopingSound(7);
            }

            showerTag = col.gameObject;
            // The flag lets only one coroutine run at a time, spacing bubbles at least 0.05
            // seconds apart while contact lasts.
            if (canSpawnBubbles) {
                canSpawnBubbles = false;
                StartCoroutine(SpawnBubbles());
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col) {
        if (col.tag.Equals("Shower") && !col.name.Contains("Shower") && !col.name.Contains("Bubbles")) {
            SoundManager.instance.StopSound();
        }
    }

    IEnumerator SpawnBubbles() {
        // Spawns at the tool's current position under bubbleParent, turned a random 0 to 180
        // degrees.
        GameObject myBubble = Instantiate(bubbles, transform.position, bubbles.transform.rotation, bubbleParent.transform);
        if (pedicureSceneCheck) {
            // In the pedicure scene bubbles take the Shower tag, so they can count as shower
            // objects for later tools.
            myBubble.tag = "Shower";
        }
        myBubble.transform.Rotate(new Vector3(0, 0, Random.Range(0f, 180f)));
        yield return new WaitForSeconds(0.05f);
        canSpawnBubbles = true;
    }
}
