/*
 * Gives this object physics when a collider tagged Vehicle enters its trigger. Any Rigidbody is
 * removed at Start; on contact one is added, and the pooled object named by obj is spawned, one
 * unit higher when up is set. The sphere and capsule colliders are then disabled and
 * DestroyGameObject is enabled.
 */
using UnityEngine;
using MyTPS;

public class DestrObj : MonoBehaviour
{
    public string obj;
    public bool up;

    private void Start()
    {
        if (GetComponent<Rigidbody>()) Destroy(GetComponent<Rigidbody>());

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Vehicle"))
        {
            gameObject.AddComponent<Rigidbody>();
            if (obj != string.Empty)
            {
                ObjectPooler.instance.SpawnFromPool(obj, up? transform.position + Vector3.up:  transform.position, Quaternion.identity);
            }


            if (GetComponent<SphereCollider>()) GetComponent<SphereCollider>().enabled = false;
            if (GetComponent<CapsuleCollider>()) GetComponent<CapsuleCollider>().enabled = false;

            GetComponent<DestroyGameObject>().enabled = true;
        }
    }
}
