/*
 * Cycles the SpriteRenderer through frames, advancing at most one frame per Update once frameTime
 * seconds have built up, and wraps back to the first.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
	public Sprite[] frames;
	public float frameTime = 0.1f;

	private float timer;
	private int frame;

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= frameTime)
		{
			// Subtracting frameTime instead of resetting the timer keeps the leftover time, so the
			// pace holds.
			timer -= frameTime;
			frame = (frame + 1) % frames.Length;
			GetComponent<SpriteRenderer>().sprite = frames[frame];
		}
	}
}
