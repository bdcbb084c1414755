// Stand-in for the sign-in and achievement service: nobody signs in; an unlocked achievement is recorded and
// printed. Not the service.
using System.Collections.Generic;
using UnityEngine;

public class SocialInstance : MonoBehaviour
{
    public static SocialInstance Instance;

    public readonly List<string> unlocked = new List<string>();

    void Awake() { Instance = this; }

    public void UnlockAchievement(string id)
    {
        unlocked.Add(id);
        Host.Print("achievement: " + id);
    }
}
