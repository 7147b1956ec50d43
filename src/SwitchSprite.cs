using UnityEngine;

public class SwitchSprite : MonoBehaviour
{
	// [0] the tool's own sprite, [1] the one it shows while held.
	public Sprite[] defaultOther;

	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().sprite = defaultOther[1];
	}

	void OnMouseUp()
	{
		GetComponent<SpriteRenderer>().sprite = defaultOther[0];
	}
}
