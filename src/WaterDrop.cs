/*
 * Moves the object straight down at speed world units per second of game time.
 */
using UnityEngine;

public class WaterDrop : MonoBehaviour
{
	public float speed = 0.5f;

	void Update()
	{
		transform.position -= new Vector3(0, speed * Time.deltaTime, 0);
	}
}
