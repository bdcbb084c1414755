/*
 * A hit from anything whose root is tagged Vehicle plays the crash clip, spawns the pooled "Box"
 * object here, calls MissionFailed(30) and destroys this box.
 */
using UnityEngine;
using MyTPS;

public class Box : MonoBehaviour
{
    public AudioClip crash;

    void OnCollisionEnter (Collision collision)
    {
        if(collision.transform.root.CompareTag("Vehicle"))
        {
            AudioManager.inst.InstSource(crash, transform.position);
            ObjectPooler.instance.SpawnFromPool("Box", transform.position, Quaternion.identity);
            MissionController.inst.MissionFailed(30);
            Destroy(gameObject);
        }
    }
}
