/*
 * This rubs a cream blob in while a finger moves over it. Each frame of that contact adds time to
 * a timer and fades the wound sprite. The cream art steps through its phases and the blob then
 * clears itself. If it was the last blob under its parent, the next tool is unlocked. Half a
 * second after the blob finishes, DestroyMe puts the chosen patient's original sprite back and
 * plays a clip. Awake has to run first, because it picks the patient index and saves that sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreamAlpha : MonoBehaviour
{
    [Space]
    public Sprite[] creamPhase;
    [Space]
    public GameObject toActivate;
    [Space]
    public SpriteRenderer woundSpr;
    [Space]
    public GameObject[] patients;

    float timer;
    SpriteRenderer spr;
    Transform myParent;
    public float cleanSpeed;
    bool done;
    Sprite originSpr;
    int patientNr;

    private void Awake()
    {
        // The stored patient number is 1-based, with 1 as the default, so it turns into an index
        // into patients. For example, 1 gives index 0.
        patientNr = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1) - 1;

        // A zero or negative speed would stop the wound from ever fading, so it falls back to 1.
        if (cleanSpeed <= 0)
            cleanSpeed = 1;

        myParent = transform.parent;

        spr = GetComponent<SpriteRenderer>();

        originSpr = patients[patientNr].GetComponent<SpriteRenderer>().sprite;
    }

    void Update()
    {
        if (!done)
        {

            if (Input.touchCount > 0)
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    if (GetComponent<Rigidbody2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position)))
                    {
                        SoundManager.instance.PlaySoundOnce(9);

                        // The time only adds up on frames where the touch is moving over the blob.
                        // It does not pass on its own.
                        timer += Time.deltaTime;
                        if (woundSpr != null)
                        {
                            // Each counted frame takes 0.01 × cleanSpeed off the alpha. With
                            // cleanSpeed 2, the wound goes from fully opaque to clear in 50
                            // frames.
                            woundSpr.color -= new Color(0, 0, 0, 0.01f * cleanSpeed);
                        }
                        // The phase windows leave gaps between them. From 0.4 to 0.5 and from 0.7
                        // to 0.75, the current sprite simply stays.
                        if (timer >= 0.2f && timer <= 0.4f)
                        {
                            spr.sprite = creamPhase[0];
                        }
                        else if (timer >= 0.5f && timer <= 0.7f)
                        {
                            spr.sprite = creamPhase[1];
                        }
                        else if (timer >= 0.8f)
                        {
                            Destroy(GetComponent<Rigidbody2D>());
                            spr.sprite = null;
                            done = true;
                            // When there is no wound renderer, the blob's first child carries the
                            // visible mark, so its sprite is cleared instead.
                            if (woundSpr == null)
                            {
                                transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
                            }
                            // The delay lets the last phase end before the patient's sprite and
                            // clip change.
                            Invoke("DestroyMe", 0.5f);
                        }
                        else if (timer >= 0.75f && myParent.childCount - 1 <= 0)
                        {
                            // This branch is only reached while the timer is between 0.75 and 0.8.
                            // The parent must also hold no other blob, so only the last blob
                            // unlocks the next tool.
                            toActivate.GetComponent<BoxCollider2D>().enabled = true;
                            BlinkAnimation.instance.ActivateNextBlinkAnim(toActivate);
                        }
                    }
        }
        else
        {
            // Once the blob is done, the rubbing sound is stopped on every frame until the object
            // is destroyed.
            SoundManager.instance.StopSound();
        }
    }

    void DestroyMe()
    {
        patients[patientNr].GetComponent<SpriteRenderer>().sprite = originSpr;
        patients[patientNr].GetComponent<PatientAudioEffectsScript>().PlayClip(0);
        Destroy(gameObject);
    }
}
