// Stand-in for the Unity engine's events (UnityEngine.Events); a plain replacement so the game's scripts run.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
