// Stand-in for Steamworks.NET's SteamApps: with no Steam client the game's language is English.
namespace Steamworks
{
    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() { return "english"; }
    }
}
