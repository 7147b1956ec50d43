/*
 * Shows germs tagged "Bacteria" at full scale while inside this area and at half scale outside it.
 */
using UnityEngine;

public class EndOfZoom : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals("Bacteria"))
        {
            col.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Bacteria"))
        {
            col.transform.localScale = new Vector3(.5f, .5f, .5f);
        }
    }
}
