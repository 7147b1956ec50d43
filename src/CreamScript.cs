/*
 * Lives on a child of a draggable cream or iodine tool and covers matching-tag spots one by one.
 * Each hit shows the spot, may enable its drag script, and retags it so it can't be counted twice.
 * Iodine turns the spot into a Towel target for the next tool. When count reaches the number of
 * spots under creamParent, each creamSpot gets a CreamTouch wired with the patients and sprites.
 * The tool is then swapped for a faded copy without a collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreamScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public GameObject[] creamSpot;
    [Space]
    public Sprite cream_73;
    [Space]
    public GameObject creamParent;
    [Space]
    public GameObject[] patients;
    [Space]
    public Sprite[] patiensHappy;

    Vector3 originPos;
    private int creamIndex;
    private int count;
    // Start is called before the first frame update
    void Start() {
        // The parent's position is kept, because the parent is what gets respawned.
        originPos = transform.parent.position;
    }
    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals(gameObject.tag)) {
            SoundManager.instance.PlayOneShot(10);
            // For iodine, creamParent keeps its inspector value instead of following the spot.
            if (!col.tag.Equals("Iodine")) {
                creamParent = col.transform.parent.gameObject;
            }
            count++;
            // Spots with more than five children are revealed child by child; smaller ones only
            // show their own sprite below.
            if (col.transform.childCount > 5) {
                for (int i = 0; i < col.transform.childCount; i++) {
                    col.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            if (col.GetComponent<CreamDragScript>() != null) {
                // In the foot antiparasite scene the spot stays fixed and isn't made draggable.
                if (!SceneManager.GetActiveScene().name.Equals(Const.FOOT_ANTIPARASITE)) {
                    col.GetComponent<CreamDragScript>().enabled = true;
                }
            }
            col.GetComponent<SpriteRenderer>().enabled = true;
            // Iodine spots become Towel targets. Others become Untagged, so a second pass of this
            // tool can't raise count again.
            if(col.tag.Equals("Iodine")) {
                col.tag = "Towel";
            } else {
                col.tag = "Untagged";
            }
            // Example: creamParent with 4 spots finishes on the fourth distinct hit, since each
            // spot is retagged after counting.
            if (count >= creamParent.transform.childCount) {
                if (gameObject.tag.Equals("Iodine")) {
                    for (int i = 0; i < creamParent.transform.childCount; i++) {
                        // Each spot's drag script sits on its first child, so for iodine all spots
                        // become draggable at once.
                        creamParent.transform.GetChild(i).GetChild(0).GetComponent<CreamDragScript>().enabled = true;
                    }
                }
                foreach (var item in creamSpot) {
                    item.AddComponent<Rigidbody2D>().isKinematic = true;
                    item.AddComponent<CreamTouch>();
                    // Copies patients and happy sprites, index by index, into the new CreamTouch's
                    // preallocated arrays.
                    for (int i = 0; i < patients.Length; i++) {
                        item.GetComponent<CreamTouch>().patients[i] = patients[i];
                        item.GetComponent<CreamTouch>().patientHappy[i] = patiensHappy[i];
                    }
                    item.GetComponent<CreamTouch>().cream_7 = cream_73;
                    item.GetComponent<CreamTouch>().toActivate = toActivate;
                }
                GameObject justWasDragged = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);
                justWasDragged.GetComponent<BlinkAnimation>().StopBlinkAnim();
                justWasDragged.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                Destroy(justWasDragged.GetComponent<BoxCollider2D>());
                Destroy(transform.parent.gameObject);
            }
        }
    }
}
