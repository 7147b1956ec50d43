/*
 * Makes the button's image ignore taps on pixels whose alpha is below 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAlpha : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        this.GetComponent<Image>().alphaHitTestMinimumThreshold = 0.7f;
    }
	
}
