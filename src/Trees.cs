/*
 * Trees stand static because Start removes any Rigidbody. A vehicle entering the trigger plays the
 * leaves sound, lets the green part fall and destroys it after 2 seconds, adds a Rigidbody, and
 * turns off the capsule collider.
 */
using UnityEngine;
using MyTPS;

public class Trees : MonoBehaviour
{
    public Rigidbody rbGreen;

    private void Start()
    {
        if (GetComponent<Rigidbody>())
            Destroy(GetComponent<Rigidbody>());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Vehicle"))
        {
            AudioManager.inst.InstSource(AudioManager.inst.leafs, transform.position);
            rbGreen.isKinematic = false;
            gameObject.AddComponent<Rigidbody>();
            Destroy(rbGreen.gameObject, 2);
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<DestroyGameObject>().enabled = true;
        }
    }
}
