/*
 * When the injection touches a target with the same tag, the target's animation starts. The
 * injection's own sprite and collider are then hidden or removed. A coroutine waits for the
 * animation, destroys the target, and shows the next tool, the feet on the Ui layer and the second
 * panels. Over the next two frames, it leaves a faded copy of the injection at its starting point
 * and then removes the original.
 */
using System.Collections;
using UnityEngine;

public class InjectionApplyScript : MonoBehaviour
{
    public GameObject toActivate;

    [Space]
    public GameObject[] secondPanels;
    [Space]
    public GameObject[] Feet;

    Vector3 originPos;

    void Start ()
    {
        originPos = transform.parent.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            SoundManager.instance.PlayOneShot(8);

            col.GetComponent<Animator>().enabled = true;
            transform.parent.gameObject.GetComponent<SpriteRenderer>().enabled = false;
            // The sorting order is changed even though the renderer is hidden, so the copy made
            // later inherits it.
            transform.parent.GetComponent<SpriteRenderer>().sortingOrder = 8;
            GetComponent<BoxCollider2D>().enabled = false;

            // Removing the parent's collider stops the injection from being dragged again while
            // the coroutine runs.
            Destroy(transform.parent.gameObject.GetComponent<BoxCollider2D>());

            StartCoroutine(DestroyCol(col.gameObject));
        }
    }

    IEnumerator DestroyCol(GameObject toDestroy)
    {
        // This wait gives the target's animation time to play before the target is removed.
        yield return new WaitForSeconds(0.75f);
        Destroy(toDestroy);

        toActivate.SetActive(true);
        BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);

        for (int i = 0; i < Feet.Length; i++)
        {
            Feet[i].GetComponent<SpriteRenderer>().sortingLayerName = "Ui";
            // Each foot sorts above the one before it, starting at order 10. Three feet get orders
            // 10, 11 and 12.
            Feet[i].GetComponent<SpriteRenderer>().sortingOrder = 10 + i;
        }

        secondPanels[0].SetActive(true);

        foreach(GameObject g in secondPanels)
        {
            g.SetActive(true);
        }

        yield return new WaitForEndOfFrame();

        GameObject injection = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);

        injection.GetComponent<BlinkAnimation>().StopBlinkAnim();
        injection.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        // The copy comes from a parent whose renderer was switched off, so it is switched back on
        // here.
        injection.GetComponent<SpriteRenderer>().enabled = true;

        yield return new WaitForEndOfFrame();

        Destroy(transform.parent.gameObject);
    }
}
