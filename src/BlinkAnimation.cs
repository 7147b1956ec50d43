/*
 * Pulses an object's x and y scale up and down by 25% around the scale it had when the pulse
 * started, as a hint that other scripts stop on touch. A coroutine changes the scale by blinkSpeed
 * each frame and, at each bound, flips changeSide and starts a fresh coroutine for the other
 * direction. StopBlinkAnim stops the coroutines and restores the saved base scale.
 */
using UnityEngine;
using System.Collections;

public class BlinkAnimation : MonoBehaviour
{
    /// <summary>
    /// Holds whichever BlinkAnimation ran Awake last.
    /// </summary>
    public static BlinkAnimation instance;
    float blinkSpeed = 0.007f;
    bool changeSide;
	Vector3 myScale;

	void Awake()
	{
		myScale = transform.localScale;
		instance = this;
		// An object named Scan pulses more slowly: 0.002 per frame instead of 0.007.
		if (name.Equals ("Scan")) {
			blinkSpeed = 0.002f;		
		}
	}

    void OnEnable()
    {
		// The base scale is read again on every enable; OnDisable restores it first, so this never
		// captures a mid-pulse size.
		myScale = transform.localScale;
        StartCoroutine(BlinkAnim());
    }

    // Back to the base scale, so that OnEnable does not take a half-blinked scale as the base.
    void OnDisable()
    {
        StopBlinkAnim();
    }

    void OnMouseDown()
    {
        if (name.Equals("SpongeBrush"))
        {
            StopBlinkAnim();
        }
    }

    /// <summary>
    /// Enables the BlinkAnimation on the given object or, failing that, on its first child; if
    /// neither has one, nothing happens.
    /// </summary>
    public void ActivateNextBlinkAnim(GameObject ActivateNext)
    {
        if (ActivateNext.GetComponent<BlinkAnimation>() != null)
        {
            ActivateNext.GetComponent<BlinkAnimation>().enabled = true;
        }
        else if (ActivateNext.transform.childCount > 0 && ActivateNext.transform.GetChild(0).GetComponent<BlinkAnimation>() != null)
        {
   
            ActivateNext.transform.GetChild(0).GetComponent<BlinkAnimation>().enabled = true;
        }
    }

    public void StartBlinkAnim()
    {
		myScale = transform.localScale;
        StopAllCoroutines();
        StartCoroutine(BlinkAnim());
    }

    public void StopBlinkAnim()
    {
        StopAllCoroutines();
        transform.localScale = myScale;
    }

    /// <summary>
    /// With a base x of 1.0, growth stops once x reaches 1.25 and shrinking stops once it reaches
    /// 0.75; at 0.007 per frame each swing between bounds takes about 72 frames.
    /// </summary>
    IEnumerator BlinkAnim()
    {
        if (!changeSide)
        {
            while (transform.localScale.x < myScale.x + myScale.x * 0.25)
            {
                yield return new WaitForEndOfFrame();
                transform.localScale += new Vector3(blinkSpeed, blinkSpeed, 0);
                if (transform.localScale.x >= myScale.x + myScale.x * 0.25f)
                {
                    changeSide = true;
                    StartCoroutine(BlinkAnim());
                    break;
                }
            }
        }
        else
        {
            while (transform.localScale.x > myScale.x - myScale.x * 0.25)
            {
                yield return new WaitForEndOfFrame();
                transform.localScale -= new Vector3(blinkSpeed, blinkSpeed, 0);
                if (transform.localScale.x <= myScale.x - myScale.x * 0.25f)
                {
                    changeSide = false;
                    StartCoroutine(BlinkAnim());
                    break;
                }
            }
        }
    }
}
