// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the namespace a script imports; no social service here.
namespace UnityEngine.SocialPlatforms
{
}
