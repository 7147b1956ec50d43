/*
 * Drops the magnifier on a matching target. It shrinks in the target's first child, hides one
 * finger decoration, shows the second panel, and leaves a faded, inert copy of itself behind.
 */
using UnityEngine;

public class MagnifyingGlass : MonoBehaviour {

    public GameObject[] fingerDecor;
    public GameObject[] secondPanel;

    private Vector3 OriginPos;

    // Use this for initialization
    void Start () {

        OriginPos = transform.position;

    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(tag))
        {
            iTween.ScaleTo(col.transform.GetChild(0).gameObject, Vector3.one * .5f, 1);
            // This matches "1" before "2", so a name containing both hides the first decoration.
            // Any other name hides the third.
            if (col.name.Contains("1"))
            {
                fingerDecor[0].SetActive(false);

            }
            else if (col.name.Contains("2"))
            {
                fingerDecor[1].SetActive(false);
            }
            else
            {
                fingerDecor[2].SetActive(false);
            }
            for (int i = 0; i < secondPanel.Length; i++)
            {
                secondPanel[i].SetActive(true);
            }
            // Disabling the target's collider stops the same target from being magnified twice.
            col.GetComponent<BoxCollider2D>().enabled = false;
            col.transform.GetChild(0).gameObject.SetActive(true);
            GameObject moveObj = Instantiate(gameObject, OriginPos, transform.rotation, transform.parent);
            moveObj.GetComponent<BoxCollider2D>().enabled = false;
            moveObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .5f);
            moveObj.GetComponent<BlinkAnimation>().StopBlinkAnim();
            Destroy(gameObject);
        }
    }

}
