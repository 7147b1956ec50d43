/*
 * Runs the iodine step. Holding the wool swaps the bottle sprite to show it pressed. Touching the
 * bottle once loads the wool, which is marked by its retag and a visible child sprite. The loaded
 * wool then gradually reveals a target that shares its new tag, while its own child sprite fades.
 * When the target is nearly opaque, the next tool is unlocked. The wool is then replaced by a
 * faded, inert copy at its start position, tagged as the drop point for the tweezers.
 */
using UnityEngine;
using System;

public class WoolScript : MonoBehaviour {

    public GameObject toActivate;
    [Space]
    public GameObject bottle;
    [Space]
    public Sprite[] bottleDefOtherSpr;

    bool bottleUsed;
    Vector3 originPos;

    void Start() {
        // The world position at start is where the spent copy is placed later.
        originPos = transform.position;
    }

    void OnMouseDown(){
        if (!bottleUsed)
        {
            bottle.GetComponent<SpriteRenderer>().sprite = bottleDefOtherSpr[1];
        }
       
    }
    void OnMouseUp()
    {
        if (!bottleUsed)
        {
            bottle.GetComponent<SpriteRenderer>().sprite = bottleDefOtherSpr[0];
        }
    }

    /// <summary>
    /// The retag at the end of this branch makes OnTriggerStay2D match targets tagged "BottleNWool"
    /// from then on, so the wool cannot swab anything before it has touched the iodine.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col) 
    {
        
        if(col.tag.Equals("Iodine"))
        {
            bottleUsed = true;
            SoundManager.instance.PlayOneShot(24);
            // Disabling the bottle's collider means this branch can run only once per bottle.
            col.GetComponent<BoxCollider2D>().enabled = false;
            bottle.GetComponent<SpriteRenderer>().sprite = bottleDefOtherSpr[0];
            bottle.GetComponent<BlinkAnimation>().StopBlinkAnim();
            bottle.GetComponent<BlinkAnimation>().enabled = false;
            col.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            tag = "BottleNWool";
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            transform.GetChild(0).gameObject.SetActive(true);
        }       

    }
    void OnTriggerStay2D(Collider2D col)
    {

        // Targets with a hidden renderer are skipped.
        if (col.tag.Equals(tag) && col.GetComponent<SpriteRenderer>().enabled)
        {
            if (SoundManager.instance.canPlaySound)
            {
                SoundManager.instance.PlayLoopingSound(14);
            }
            // The target gains 0.005 alpha per physics step while the wool stays on it; for
            // example, going from 0.5 to the 0.9 threshold takes 80 calls.
            col.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.005f);
            transform.GetChild(0).GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.005f);

            if (col.GetComponent<SpriteRenderer>().color.a >= 0.9f)
            {
                toActivate.GetComponent<BoxCollider2D>().enabled = true;
                BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                SoundManager.instance.StopSound();
                if (!toActivate.transform.GetChild(0).tag.Equals("Cream")){
                    col.GetComponent<SpriteRenderer>().sortingLayerName = "Ui";
                    col.GetComponent<SpriteRenderer>().sortingOrder = 12;
                }
               
                col.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                // This is assigned before the Instantiate below, so the copy's public toActivate
                // already points at the cream's parent.
                toActivate = FindObjectOfType<CreamScript>().transform.parent.gameObject;
                GameObject newWool = Instantiate(gameObject, originPos, transform.rotation, transform.parent);
                newWool.GetComponent<BlinkAnimation>().StopBlinkAnim();
                newWool.GetComponent<BoxCollider2D>().enabled = false;
                // The tweezers drop germs only on an object tagged "HasBacteria", so this copy
                // becomes their target.
                newWool.tag = "HasBacteria";
                newWool.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                newWool.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                newWool.GetComponent<WoolScript>().bottleUsed = false;
                Destroy(gameObject);
            }


        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        // The looping sound stops only when leaving a matching target, which is the same set that
        // starts it.
        if (col.tag.Equals(tag))
        {
            SoundManager.instance.StopSound();
        }

    }

}
