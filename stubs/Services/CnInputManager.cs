// Stand-in for the CnControls on-screen input package: a virtual button is down while the host holds it (the
// start's hold command, e.g. hold HUp 2). Not the package.
namespace CnControls
{
    public static class CnInputManager
    {
        public static bool GetButton(string buttonName) { return UnityEngine.Host.IsHeld(buttonName); }
    }
}
