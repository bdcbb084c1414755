/*
 * Runs in edit mode too, keeping the object 0.5 units above whatever surface lies directly below
 * it.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Check : MonoBehaviour {
    
    void Update () {
        RaycastHit hit;
        if(Physics.Raycast(transform.position,Vector3.down,out hit))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, transform.position.z);
        }
	}
}
