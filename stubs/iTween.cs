// Replacement for the iTween tweening library, which no registry serves: the two calls the game
// makes. ScaleTo brings the object's localScale to the given scale over the given time; ShakeScale
// shakes its scale by up to the given amount for the given time, then puts it back. Each tween is
// a component on its object that runs while the object is active and removes itself when done.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to, amount;
    float time, elapsed;
    bool shake, begun;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.to = scale;
        tween.time = time;
    }

    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.amount = amount;
        tween.time = time;
        tween.shake = true;
    }

    void Update()
    {
        if (!begun)
        {
            begun = true;
            from = transform.localScale;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            transform.localScale = shake ? from : to;
            Destroy(this);
        }
        else if (shake)
        {
            float fade = 1 - elapsed / time;
            transform.localScale = from + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * fade;
        }
        else
        {
            transform.localScale = Vector3.Lerp(from, to, elapsed / time);
        }
    }
}
