/*
 * Holds one humanoid bone value, set in the Inspector, for its object.
 */
using UnityEngine;
namespace MyTPS
{
    public class HitPosition : MonoBehaviour
    {
        public HumanBodyBones bone;
    }
}
