// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: the game only imports it, so one marker type makes it exist.
namespace UnityEngine.SocialPlatforms
{
    internal static class SocialPlatformsNamespace
    {
    }
}
