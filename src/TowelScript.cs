/*
 * Wipes the wound spots with the towel. Each spot with a matching tag fades while the towel rests
 * on it, and the spot's parent is removed once the spot is almost clear. Clearing the last
 * remaining spot unlocks the next tool and swaps the towel for a faded copy.
 */
using UnityEngine;

public class TowelScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    Vector3 originPos;

    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
    }

    void OnTriggerStay2D(Collider2D col)
    {

        if (col.tag.Equals(tag))
        {
            if (SoundManager.instance.canPlaySound)
            {
                SoundManager.instance.PlayLoopingSound(7);
            }
            // The spot loses 0.01 alpha per physics step, so one starting at 1.0 reaches the 0.1
            // threshold after about 90 calls.
            col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.01f);

			for (int i = 0; i < col.transform.childCount; i++)
			{
				col.transform.GetChild(i).GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.1f);
			}
			
			if(col.GetComponent<SpriteRenderer>().color.a <= .1f)
			{
				// Destroy is deferred to the end of the frame, so the parent being cleared is
				// still counted here. A result of 0 after subtracting it means it was the last
				// spot.
				if(col.transform.parent.parent.childCount - 1 <= 0)
				{
                    SoundManager.instance.StopSound();
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                    // Removing the towel's collider stops further trigger callbacks before the
                    // delayed swap.
                    Destroy(GetComponent<BoxCollider2D>());
                    Invoke("DestroyMe", 0.2f);
                }
				Destroy(col.transform.parent.gameObject);
				// Detached now, the group is not counted by another one cleared in the same step.
				col.transform.parent.SetParent(null);
			}

        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            SoundManager.instance.StopSound();

        }

    }
    void DestroyMe()
    {
        GameObject move = Instantiate(gameObject, originPos, transform.rotation, transform.parent);
        move.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        move.GetComponent<BlinkAnimation>().StopBlinkAnim();
        Destroy(gameObject);
    }
}
