/*
 * Each cream spot is grown, or in the pedicure scene shrunk, while a finger moves over it. A spot
 * that reaches its threshold adds one to a counter in PlayerPrefs, stored under a key for the
 * chosen patient. Spots share progress only through that key. When the count reaches the number of
 * children of the spot's grandparent, the next tool is unlocked and the key is cleared. The
 * finished spot then stops reacting to touch. In grow mode only its script is removed. In shrink
 * mode its whole object is removed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreamDragScript : MonoBehaviour
{
    public GameObject toActivate;

    int count;
    bool roomCheck;

    // Awake runs for every spot as the scene loads, even while its script waits disabled, so a spot
    // enabled later does not clear the count of those already rubbed in.
    void Awake ()
    {
        // The key joins the counter prefix with the 1-based patient number, so every patient has a
        // separate tally.
        PlayerPrefs.DeleteKey(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1));
    }

    void Start ()
    {
        // This scene name switches the spot from growing to shrinking.
        if (SceneManager.GetActiveScene().name.Equals(Const.PEDICURE))
        {
            roomCheck = true;
        }
    }

    private void Update()
    {
        if(Input.touchCount > 0)
            if(Input.GetTouch(0).phase == TouchPhase.Moved)
                if (GetComponent<Rigidbody2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position)))
                {
                    SoundManager.instance.PlaySoundOnce(9);

                    if (roomCheck == false)
                    {
                        // The scale goes up by 0.01 per frame of moving touch. From a scale of
                        // 0.3, it passes 0.5 after about 20 frames. The 0.55 cap stops any further
                        // growth.
                        if (transform.localScale.x <= 0.55f)
                        {
                            transform.localScale += Vector3.one * 0.01f;
                            if (transform.localScale.x >= 0.5f)
                            {
                                // The value is read again from PlayerPrefs instead of using the
                                // field, because every spot writes to the same key.
                                count = PlayerPrefs.GetInt(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1), 0);
                                count++;
                                PlayerPrefs.SetInt(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1), count);

                                // Each child of the grandparent is expected to contribute one
                                // finished spot. With 4 children, the fourth spot to finish
                                // unlocks the next tool.
                                if (count >= transform.parent.parent.childCount)
                                {
                                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                                    // Clearing the key means a later round for this patient starts
                                    // again from zero.
                                    PlayerPrefs.DeleteKey(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1));
                                }

                                // Only the script goes, so the grown spot stays visible but no
                                // longer counts or reacts.
                                Destroy(GetComponent<CreamDragScript>());
                            }
                        }
                    }
                    else
                    {
                        if (transform.localScale.x >= 0.1f)
                        {
                            // Shrinking mirrors growing. From 0.3, the spot reaches 0.15 after
                            // about 15 frames and counts as done.
                            transform.localScale -= Vector3.one * 0.01f;
                            if (transform.localScale.x <= 0.15f)
                            {
                                count = PlayerPrefs.GetInt(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1), 0);
                                count++;
                                PlayerPrefs.SetInt(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1), count);

                                if (count >= transform.parent.parent.childCount)
                                {
                                    toActivate.GetComponent<BoxCollider2D>().enabled = true;
                                    BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                                    PlayerPrefs.DeleteKey(Const.COUNTER + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1));
                                }

                                // In shrink mode the spot's whole object is removed, not just the
                                // script.
                                Destroy(gameObject);
                            }
                        }
                    }
                }
    }
}
