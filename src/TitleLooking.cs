/*
 * Eases the Animator's head look-at toward the camera position captured at Start. The target
 * weight is 1 when the angle between forward and that position exceeds 130 degrees, otherwise 0,
 * and at 60 fps the Lerp closes about 5% of the gap per step.
 */
using UnityEngine;

/// <summary>
/// Смотрит за игроком
/// </summary>
public class TitleLooking : MonoBehaviour
{
    Animator anim;
    Vector3 cam;
    float weight;
    
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        cam = FindObjectOfType<Camera>().transform.position;
    }

    private void OnAnimatorMove()
    {
        float weight = 0;
        float a = Vector3.Angle(transform.forward, cam);

        if (a > 130) weight = 1;
        else weight = 0;

        this.weight = Mathf.Lerp(this.weight, weight, Time.deltaTime*3);
    }

    private void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtWeight(weight, 0, weight, 1);
        anim.SetLookAtPosition(cam);
    }
}
