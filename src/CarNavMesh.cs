/*
 * Moves this NavMeshAgent object toward car: it warps to car once, then either paths to it or,
 * while setDest is false, copies car's x and z and keeps its own height.
 */
using UnityEngine.AI;
using UnityEngine;

public class CarNavMesh : MonoBehaviour
{
    public Transform car;//目的地
    private NavMeshAgent agent;
    public bool setDest;//设置目的地
    /// <summary>
    /// Never reset, so only the first car triggers the warp.
    /// </summary>
    private bool first;//只在第一次赋予一次位置
    // Use this for initialization
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (car)
        {
            if (!first)
            {
                first = true;
                agent.Warp(car.position);
            }
            if (setDest)
            {
                agent.SetDestination(car.position);
            }
            else
            {
                transform.position = new Vector3(car.position.x, transform.position.y, car.position.z);
            }
        }

    }
}
