/*
 * After each frame's updates, eases the camera toward a point dist behind the boat plus offset,
 * and faces the boat.
 */
using UnityEngine;
public class CameraMove : MonoBehaviour
{
    public Transform boat;
    public Vector3 offset;
    public float dist = 6f;
    void LateUpdate()
    {
        var targ = boat.position - boat.forward * dist + offset;
        transform.position = Vector3.Lerp(transform.position, targ, Time.deltaTime * 2f);
        transform.LookAt(boat);

    }
}
