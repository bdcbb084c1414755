using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    /// <summary>
    /// Added to a mission's weapon button: the player taking the weapon raises RepeatMissionManager.takeWeapon.
    /// </summary>
    public class WaitTakeWeapon : MonoBehaviour
    {
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => RepeatMissionManager.inst.takeWeapon = true);
        }
    }
}
