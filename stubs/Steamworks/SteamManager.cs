// Stand-in for Steamworks.NET's sample script SteamManager: there is no Steam client here,
// so Steam is never initialized.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get { return false; } }
}
