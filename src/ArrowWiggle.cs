/*
 * Bobs the object and tilts it in random directions. Each frame its height is 0.73 plus idleLift
 * evaluated at t2, which cycles from 0 to 1 at idleLiftSpeed per second. The tilt runs in rounds:
 * WiggleInit picks a target tilt and resets t1, then WiggleRot eases from the rotation held at
 * that moment toward the target along idleWiggleUpCurve until t1 passes 1.
 */
using UnityEngine;

public class ArrowWiggle : MonoBehaviour
{
    float t1, t2;
    bool change;
    Quaternion wiggleQuat;
    Quaternion offsetRot;

    public float wiggleSpeed = 0.6f;
    public AnimationCurve idleWiggleUpCurve;

    public float idleLiftSpeed = 0.2f;
    public AnimationCurve idleLift;

    // Update is called once per frame
    void Update()
    {
        t2 += Time.deltaTime * idleLiftSpeed;
        if (t2 > 1)
        {
            t2 = 0;
        }

        float lift = 0.73f + idleLift.Evaluate(t2);
        transform.position = new Vector3(transform.position.x, lift, transform.position.z);

        if (t1 > 1)
        {
            WiggleInit();
        }
        else
        {
            WiggleRot();
        }
    }

    /// <summary>
    /// Произвольное вращение
    /// </summary>
    void WiggleInit()
    {
        t1 = 0;
        float x = Random.Range(1.5f, 2f);
        if (change) x = -x;

        // x lies in 1.5..2 and is negated every other round before the shift by 3, so 1.8 gives
        // -1.2 in one round and -4.8 in the next.
        x -= 3;
        change = !change;

        Random.InitState((int)Time.realtimeSinceStartup + GetInstanceID());

        float z = Random.Range(-3f, 3f);
        // A z inside -1..1 is pushed out by 1.5, so 0.4 becomes 1.9 and the sideways tilt is never
        // tiny.
        if (Mathf.Abs(z) < 1)
        {
            if (z > 0) { z += 1.5f; }
            else { z -= 1.5f; }

        }
        offsetRot = transform.rotation;
        wiggleQuat = Quaternion.Euler(x, 0, z);
    }
    void WiggleRot()
    {
        Vector3 euler = wiggleQuat.eulerAngles;
        // Only x and z come from the target, and the current yaw is kept, so the wiggle doesn't
        // fight whatever turns the object.
        Quaternion rot = Quaternion.Euler(euler.x, transform.eulerAngles.y, euler.z);

        offsetRot = Quaternion.Euler(offsetRot.eulerAngles.x, transform.eulerAngles.y, offsetRot.eulerAngles.z);

        t1 += Time.deltaTime * wiggleSpeed;
        transform.rotation = Quaternion.Lerp(offsetRot, rot, idleWiggleUpCurve.Evaluate(t1));
    }
}
