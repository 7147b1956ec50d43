/*
 * On start, tweens this object's x and y scale to xScaleNyScale over one second, leaving z at 1.
 */
using UnityEngine;

public class BandaidAnim : MonoBehaviour {

    public float xScaleNyScale;

    void Start() {
        iTween.ScaleTo(gameObject, new Vector3(xScaleNyScale, xScaleNyScale, 1), 1f);
    }
}
