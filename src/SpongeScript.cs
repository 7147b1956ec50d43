/*
 * Sponge tool that turns matching-tag spots into bubbles. Each spot gets bubbleSpr, a disabled
 * WaterDrop and the Shower tag, which stops it from matching the sponge again. When bubbleCount
 * reaches bubbleParent's child count, the ShowerObj-tagged shower is enabled in its second phase
 * with a blink. The sponge is then swapped for a faded copy. Overlapping DirtyStuff loops a sound
 * until the sponge leaves it.
 */
using UnityEngine;

public class SpongeScript : MonoBehaviour {

    GameObject toActivate;
    [Space]
    public Sprite bubbleSpr;
    [Space]
    public GameObject bubbleParent;

    private int bubbleCount;

    Vector3 originPos;
    // Start is called before the first frame update
    void Start() {
        originPos = gameObject.transform.position;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals(tag)) {
            col.GetComponent<SpriteRenderer>().sprite = bubbleSpr;
            if (col.gameObject.GetComponent<WaterDrop>() == null) {
                // Added disabled, so the drop behaviour waits until something else enables it.
                col.gameObject.AddComponent<WaterDrop>().enabled = false;
            }

            bubbleCount += 1;
            col.tag = "Shower";

            // Example: bubbleParent with 5 children finishes on the fifth distinct spot.
            if (bubbleCount >= bubbleParent.transform.childCount) {
                toActivate = GameObject.FindGameObjectWithTag("ShowerObj");
                // Marks the shower head (child 1) as in its second phase, so it cleans spots
                // instead of running the timer.
                toActivate.transform.GetChild(1).GetComponent<ShowerScript>().secondTime = true;
                toActivate.transform.GetComponent<BoxCollider2D>().enabled = true;
                toActivate.GetComponent<SpriteRenderer>().sortingOrder = 3;
                toActivate.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                GetComponent<BoxCollider2D>().enabled = false;

                SoundManager.instance.StopSound();

                GameObject justWasDragged = Instantiate(gameObject, originPos, transform.rotation, transform.parent);
                justWasDragged.GetComponent<BlinkAnimation>().StopBlinkAnim();
                justWasDragged.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                justWasDragged.GetComponent<SpriteRenderer>().sortingOrder = 2;

                justWasDragged.name = gameObject.name;
                Destroy(gameObject);
            }
        } else if (col.name.Equals("DirtyStuff")) {
            // Starts the loop only when SoundManager allows it.
            if (SoundManager.instance.canPlaySound) {
                SoundManager.instance.PlayLoopingSound(4);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col) {
        if (col.name.Equals("DirtyStuff")) {
            SoundManager.instance.StopSound();
        }
    }
}
