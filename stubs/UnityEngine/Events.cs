// Stand-in for the Unity engine's events (UnityEngine.Events); a plain replacement so the game's scripts run.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        // Instantiate re-points a call on an object of the cloned tree to its clone (see Cloner).
        internal List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
