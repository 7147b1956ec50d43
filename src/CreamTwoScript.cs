/*
 * Applies the final cream. Each matching spot that is touched shows its first child and is
 * destroyed. Touching the last spot enables the toActivate button, shows the sparkle, and leaves a
 * faded, inert copy of the cream.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreamTwoScript : MonoBehaviour 
{
    public GameObject toActivate;
    [Space]
    public GameObject specialSparkl;
    Vector3 originPos;

    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            SoundManager.instance.PlayOneShot(2);
            col.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            // Detaching lets the child just shown outlive the Destroy of its parent.
            col.gameObject.transform.DetachChildren();

            // The spot's own deferred Destroy has not happened yet, so a count of 0 after
            // subtracting it means it is the last spot.
            if (col.transform.parent.childCount - 1 <= 0f)
            {
                toActivate.GetComponent<Button>().interactable = true;
                GameObject moveObj = Instantiate(gameObject, originPos, transform.rotation, transform.parent);
                moveObj.GetComponent<BlinkAnimation>().StopBlinkAnim();
                moveObj.GetComponent<BoxCollider2D>().enabled = false;
                moveObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .5f);
                specialSparkl.SetActive(true);
                Destroy(col.gameObject);
                Destroy(gameObject);

            }
            Destroy(col.gameObject);
            // Detached now, the spot is not counted by another one touched in the same step.
            col.transform.SetParent(null);

        }
    }
}
