/*
 * Lets the player drag a tool with the mouse or a touch and springs it back to its starting point
 * on release. A press stops the tool's blink hint, and a tool with a ShowerEffect also switches
 * that effect and a looping sound on while held. On release a coroutine eases the tool home each
 * frame, and a new press cancels it.
 */
using UnityEngine;
using System.Collections;

public class MoveTools : MonoBehaviour
{
	[HideInInspector]
    public Vector3 startPos;
	public GameObject ShowerEffect;

	private Vector3 MousePos;
	private bool returnToOrigin;
    /// <summary>
    /// Offsets keep the tool a little above and left of the finger; Start sets offsetX to -0.3 for
    /// Shower and to -0.2 for every other tool.
    /// </summary>
    private float offsetY = 0.5f;
    private float offsetX = -0.1f;

    void Start()
    {
        if (name.Equals("Shower"))
        {
            offsetX = -0.3f;
        }
        else
            offsetX = -0.2f;
        startPos = transform.position;
    }

    void OnMouseDown()
    {
        transform.GetComponent<BlinkAnimation>().StopBlinkAnim();
        // Clearing this makes a running return coroutine exit on its next frame, so a tool grabbed
        // again isn't pulled back.
        returnToOrigin = false;
		if (ShowerEffect != null) {
			if (SoundManager.instance.canPlaySound)
				SoundManager.instance.PlayLoopingSound (6);
			ShowerEffect.SetActive (true);
		}
    }

    void OnMouseDrag()
    {
        MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Lerp with 0.8 moves 80% of the way to the target on each drag call, which smooths jumps;
        // z is forced to 0.
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, MousePos.x + offsetX, 0.8f),
            Mathf.Lerp(transform.position.y, MousePos.y + offsetY, 0.8f), 0);
    }

    void OnMouseUp()
    {
        returnToOrigin = true;
		if (ShowerEffect != null && ShowerEffect.activeInHierarchy) {
			SoundManager.instance.StopSound();
			ShowerEffect.SetActive (false);
		}
		transform.GetComponent<BlinkAnimation> ().StopBlinkAnim ();
        StartCoroutine(MouseUp());
    }

    IEnumerator MouseUp()
    {
        // Lerp with deltaTime*5 closes about 8% of the gap per frame at 60 fps, so the tool snaps
        // to startPos once it is within 0.005.
        while (Vector3.Distance(transform.position, startPos) >= 0.01f)
        {
            if (returnToOrigin)
            {
                transform.position = Vector3.Lerp(transform.position, startPos, Time.deltaTime * 5f);
                if (Vector3.Distance(transform.position, startPos) <= 0.005f)
                {
                    transform.position = startPos;
                }
                yield return null;
            }
            else
                yield break;
        }
    }
}
