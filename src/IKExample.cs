using UnityEngine;
using MyTPS;

/// <summary>
/// Spawns a prefab and starts its AIManager mission with fixed arguments.
/// </summary>
public class IKExample : MonoBehaviour
{
    public GameObject pref;

    // Start is called before the first frame update
    void Start()
    {
        Instantiate(pref, transform.position, transform.rotation).GetComponent<AIManager>().InitMission(false, null, 0, false, true);
    }
}
