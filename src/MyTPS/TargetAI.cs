/*
 * Runs a pop-up target. Init lays it down at local Z 90 and records its start and its destination,
 * the start plus dir. Update raises it to 0 at 160 degrees per second, slides it to the
 * destination at speedMove when that is non-zero, waits time seconds, then lowers it at 200
 * degrees per second and destroys it once down. Hit plays the sound, adds one to
 * RepeatMissionManager's hits and starts the lowering at once.
 */
using UnityEngine;

namespace MyTPS{
public class TargetAI : MonoBehaviour
{
    bool up, hit;
    Vector3 offset;
    bool move;
    Vector3 dir;
    float speedMove;
    float time;

    MeshCollider mc;
    AudioSource source;

    public void Init(float speedMove, Vector3 dir, float time)
    {
        // The collider and audio source fetched here are what Update and Hit use.
        mc = GetComponent<MeshCollider>();
        source = GetComponent<AudioSource>();
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90);
        offset = transform.position;

        up = true;
        hit = false;
        this.speedMove = speedMove;
        move = speedMove != 0;
        this.dir = dir + offset;
        this.time = time;
    }

    private void Update()
    {
        if (hit)
        {
            transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles,
                new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90),
                Time.deltaTime * 200f);

            // MoveTowards lands exactly on 90, so a z above 89 means the target is fully lowered.
            if (transform.localEulerAngles.z > 89)
            { 
                Destroy(gameObject);
            }
        }
        else
        {
            if (up)
            {
                transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles,
                new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), 
                Time.deltaTime*160f);
                if (transform.localEulerAngles.z < 1)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
                    up = false;
                }
            }
            else
            {
                if(move)
                {
                    transform.position = Vector3.MoveTowards(transform.position, dir, Time.deltaTime * speedMove);

                    // A squared distance under 0.01 means within 0.1 units of the destination.
                    if((transform.position - dir).sqrMagnitude < 0.01f)
                    {
                        move = false;
                    }
                }
                else
                {
                    if(time < 0)
                    {
                        hit = true;
                        // Disabling the mesh collider lets a falling target take no further hits.
                        mc.enabled = false;
                    }
                    else
                    {
                        time -= Time.deltaTime;
                    }
                }
            }
        }

    }

    public void Hit()
    {
        source.Play();
        RepeatMissionManager.inst.hits++;
        hit = true;
        mc.enabled = false;
    }
}
}
