/*
 * While the pipette stays over a spot with the same tag, each physics step plays a looping sound
 * and fades the spot. A faded spot is destroyed. If it was the last spot under its parent, the
 * sound stops and the next tool is unlocked. A faded, undraggable copy of the pipette's parent is
 * then left at its starting point and the original is removed. Leaving a spot stops the sound.
 */
using UnityEngine;

public class PipetScript : MonoBehaviour
{
    public GameObject toActivate;

    Vector3 originPos;

    void Start ()
    {
        originPos = transform.parent.position;
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            if (SoundManager.instance.canPlaySound)
            {
                SoundManager.instance.PlayLoopingSound(9);
            } 

            // The alpha drops by 0.05 per physics step. From 1, it reaches 0.1 after about 18
            // steps.
            col.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.05f);

            if (col.GetComponent<SpriteRenderer>().color.a <= 0.1f)
            {
                Destroy(col.gameObject);

                // The spot destroyed above is still a child until the end of the frame.
                // Subtracting one checks whether any other spot remains.
                if (col.transform.parent.childCount - 1 <= 0)
                {
                    SoundManager.instance.StopSound();
                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                    Destroy(transform.parent.GetComponent<BoxCollider2D>());

                    GameObject inst = Instantiate(transform.parent.gameObject, originPos, transform.parent.rotation, transform.parent.parent);

                    inst.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                    inst.GetComponent<BlinkAnimation>().StopBlinkAnim();
                    Destroy(inst.GetComponent<BoxCollider2D>());

                    Destroy(transform.parent.gameObject);
                }
                // Detached now, the spot is not counted by another one that fades out in the same step.
                col.transform.SetParent(null);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag.Equals(tag))
        {
            // The loop would keep playing after the pipette leaves a spot unless it is stopped
            // here.
            SoundManager.instance.StopSound();
        }
    }
}
