/*
 * Handles a dragged bandaid (or scan) tool meeting a wound spot that has the same tag. Each hit
 * moves the spot's first child under bandaidOnWound and shows it, removes the spot, and puts a
 * fresh copy of the tool back at its start position. When the last spot of a group is used, the
 * taps replace sprayFingersRoll, the placed items get trigger colliders, and the copy is faded and
 * left without a collider so it can't be dragged again.
 */
using UnityEngine;

public class BandaidScript : MonoBehaviour {

    public GameObject bandaidOnWound;
    [Space]
    public GameObject[] Taps;
    [Space]
    public GameObject sprayFingersRoll;
    private GameObject refBandaidOnWound;
    Vector3 originPos;
    // Start is called before the first frame update
    void Start() {
        // Saved once, so every copy respawns at the tool's starting spot rather than where it was
        // dropped.
        originPos = transform.position;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals(gameObject.tag)) {
            if (gameObject.tag.Equals("Scan")) {
                SoundManager.instance.PlayOneShot(16);
            } else {
                SoundManager.instance.PlayOneShot(11);
            }
            // The spot's first child is the bandaid graphic to keep; it is moved out before its
            // parent is destroyed, so it survives.
            refBandaidOnWound = col.transform.GetChild(0).gameObject;
            refBandaidOnWound.transform.SetParent(bandaidOnWound.transform);
            refBandaidOnWound.SetActive(true);
            Destroy(col.gameObject);
            // The copy is made before this object is destroyed, so the next spot can be handled by
            // a fresh tool.
            GameObject justWasDragged = Instantiate(gameObject, originPos, gameObject.transform.rotation, gameObject.transform.parent);
            // Destroy is deferred to the end of the frame, so the parent still counts col; a count
            // of 1 means this was the last spot.
            if (col.transform.parent.childCount - 1 <= 0) {
                if (sprayFingersRoll != null) {
                    sprayFingersRoll.SetActive(false);
                    for (int i = 0; i < Taps.Length; i++) {
                        Taps[i].SetActive(true);
                    }
                }
                // These triggers let the placed bandaids be hit by later tools.
                for (int i = 0; i < bandaidOnWound.transform.childCount; i++) {
                    bandaidOnWound.transform.GetChild(i).gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                }
                justWasDragged.GetComponent<BlinkAnimation>().StopBlinkAnim();
                justWasDragged.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                Destroy(justWasDragged.GetComponent<BoxCollider2D>());
            }
            // The original is always removed; only the copy stays, draggable unless this was the
            // last spot.
            Destroy(gameObject);
        }
    }
}
