/*
 * When an object with the same tag enters this draggable object's trigger, the other object's
 * sprite is shown. A faded, non-interactive copy of this object is left at its starting spot under
 * the same parent. The next tool in toActivate is unlocked and this object is removed.
 */
using UnityEngine;

public class BottleScript : MonoBehaviour
{
    public GameObject toActivate;

    Vector3 originPos;

    private void Start()
    {
        // This is recorded once, so the copy appears where the object began and not where it was
        // dropped.
        originPos = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            col.GetComponent<SpriteRenderer>().enabled = true;

            GameObject inst = Instantiate(gameObject, originPos, transform.rotation, transform.parent);

            inst.name = gameObject.name;

            inst.GetComponent<SpriteRenderer>().sprite = inst.GetComponent<SwitchSprite>().defaultOther[0];

            inst.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            inst.GetComponent<BoxCollider2D>().enabled = false;
            inst.GetComponent<BlinkAnimation>().StopBlinkAnim();

            toActivate.GetComponent<CircleCollider2D>().enabled = true;
            toActivate.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

            Destroy(gameObject);
        }
    }
}
