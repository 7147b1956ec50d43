/*
 * Opens the zoom view. A matching magnifier shows the next germ sprite and child, and then
 * disables this collider until BacteriaTweesers.DestroyMe turns it back on. The magnifier is
 * replaced by a faded, inert copy. The tweezers are unlocked and told to re-enable that copy after
 * delivering, which links one round to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZoomTrigger : MonoBehaviour {

    public GameObject toActivateTweesers;
    [Space]
    public Sprite[] zoomSprites;

    /// <summary>
    /// This selects zoomSprites[count] and child count, so each round shows the next entry.
    /// </summary>
    private int count;

    void Awake()
	{
        // Clearing the per-patient counter here makes BacteriaTweesers count rounds from zero on
        // every load.
        PlayerPrefs.DeleteKey(Const.USED_TWEESERS + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1));
    }
	
	    
    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            iTween.ScaleTo(gameObject, Vector3.one * .5f, 1.5f);
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().sprite = zoomSprites[count];
            transform.GetChild(count).gameObject.SetActive(true);
            count++;
            // The copy is placed at the tool's MoveTools.startPos rather than where it was
            // dropped.
            GameObject baby = Instantiate(col.transform.parent.gameObject, col.transform.parent.GetComponent<MoveTools>().startPos, col.transform.parent.rotation, col.transform.parent.parent);
            baby.GetComponent<BlinkAnimation>().StopBlinkAnim();
            toActivateTweesers = FindObjectOfType<BacteriaTweesers>().transform.parent.gameObject;
            toActivateTweesers.GetComponent<BoxCollider2D>().enabled = true;
            toActivateTweesers.transform.GetChild(0).GetComponent<BacteriaTweesers>().toActivate = baby;
            toActivateTweesers.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            // A disabled blink component is started through the shared instance; an enabled one is
            // restarted directly.
            if (!toActivateTweesers.GetComponent<BlinkAnimation>().enabled)
            {
                BlinkAnimation.instance.ActivateNextBlinkAnim(toActivateTweesers);
            }
            else
            {
                toActivateTweesers.GetComponent<BlinkAnimation>().StartBlinkAnim();
            }
            baby.GetComponent<SpriteRenderer>().color  =new Color(1, 1, 1, 0.5f);
            baby.GetComponent<BoxCollider2D>().enabled = false;
            Destroy(col.transform.parent.gameObject);
        }
    }
}
