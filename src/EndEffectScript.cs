/*
 * Keeps the end effect alive across scene loads until DestroyMe removes it.
 */
using UnityEngine;

public class EndEffectScript : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

	public void DestroyMe()
	{
		Destroy (gameObject);
	}
}
