/*
 * Carries germs from the zoom view to the used wool. The first touch on a germ hides it and places
 * an animated clone at the tweezers tip, and the tweezers retag themselves as holding it. The
 * second touch, on the "HasBacteria" wool, moves the clone onto the wool. After four deliveries, a
 * per-patient counter in PlayerPrefs is raised. The tweezers are then replaced by a faded copy,
 * the zoom shrinks, and DestroyMe reopens the zoom. The last round unlocks toActivateSecond; other
 * rounds hand control back to toActivate.
 */
using UnityEngine;


public class BacteriaTweesers : MonoBehaviour {

    /// <summary>
    /// ZoomTrigger sets this to a fresh magnifier copy each round.
    /// </summary>
    public GameObject toActivate;
    public GameObject toActivateSecond;
    [Space]
    public GameObject bacteriaCan;
    [Space]
    public GameObject zoomObj;

    /// <summary>
    /// This counts deliveries in the current round, reaching 4. It is then overwritten with the
    /// stored total for the patient.
    /// </summary>
    private int count;

    private Vector3 originPos;

    // Use this for initialization
    void Start ()
    {
        originPos = transform.parent.position;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
		// The tag toggles between "Bacteria" (empty, matching a germ) and "TweesersBac" (holding),
		// so only one germ is carried at a time.
		if (col.tag.Equals(tag))
		{
			col.GetComponent<PolygonCollider2D>().enabled = false;
			col.tag = "Untagged";
			// The clone is parented to the tweezers. Its local position is zeroed a few lines down
			// to snap it to the tip.
			GameObject baby = Instantiate(col.gameObject, Vector3.zero, col.transform.rotation, transform);
			col.GetComponent<SpriteRenderer>().enabled = false;	
			baby.GetComponent<SpriteRenderer>().sortingLayerName = "Ui";
			baby.GetComponent<SpriteRenderer>().sortingOrder = 10;
            baby.GetComponent<SpriteAnimator>().enabled = true;
            baby.transform.localPosition = Vector3.zero;
			baby.tag = "Untagged";
			tag = "TweesersBac";
		}
        else if(tag.Equals("TweesersBac") && col.tag.Equals("HasBacteria"))
        {
            SoundManager.instance.PlayOneShot(22);
            count++;
            transform.GetChild(0).tag = "Untagged";
            // Child 0 is taken to be the carried germ clone. SetParent appends it last, which is
            // why the next two lines use childCount - 1.
            transform.GetChild(0).SetParent(col.transform);
            col.transform.GetChild(col.transform.childCount - 1).localScale = Vector3.one * .5f;
            col.transform.GetChild(col.transform.childCount - 1).transform.localPosition = new Vector3(0, .7f, 0);
            tag = "Bacteria";
            if(count >= 4)
            {
                // The key combines USED_TWEESERS with the chosen patient, defaulting to 1.
                // ZoomTrigger deletes it on Awake, so the first round reads 0 and stores 1.
                count = PlayerPrefs.GetInt(Const.USED_TWEESERS+PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1));
                count++;
                PlayerPrefs.SetInt(Const.USED_TWEESERS + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1), count);
                GameObject baby = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);
                baby.GetComponent<BlinkAnimation>().StopBlinkAnim();
                transform.parent.GetComponent<SpriteRenderer>().enabled = false;
                transform.parent.GetComponent<BoxCollider2D>().enabled = false;
                transform.GetComponent<BoxCollider2D>().enabled = false;
                baby.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                baby.GetComponent<BoxCollider2D>().enabled = false;
                iTween.ScaleTo(zoomObj, new Vector3(.15f, .15f, .15f), 1.5f);
                // For example, the fourth completed round stores 4, which finishes the germ step
                // and removes bacteriaCan.
                if (PlayerPrefs.GetInt(Const.USED_TWEESERS + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1)) >= 4)
                {
                    toActivateSecond.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivateSecond);
                    Destroy(bacteriaCan);
                }
                else
                {
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    toActivate.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    if (toActivate.GetComponent<BlinkAnimation>().enabled)
                    {
                        toActivate.GetComponent<BlinkAnimation>().StartBlinkAnim();
                    }
                    else
                    {
                        BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                    }
                }
                // 1.4 s lets the 1.5 s shrink of zoomObj nearly finish before the zoom is reset.
                Invoke("DestroyMe", 1.4f);
            }
        }

    }
    void DestroyMe()
    {
        // Re-enabling the zoom collider and clearing its sprite lets ZoomTrigger accept the next
        // magnifier.
        zoomObj.GetComponent<BoxCollider2D>().enabled = true;
        zoomObj.GetComponent<SpriteRenderer>().sprite = null;
        Destroy(transform.parent.gameObject);
    }
}
