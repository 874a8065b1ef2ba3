// Stand-in for Lean Touch's LeanFinger (Lean.Touch); a plain replacement for one simulated finger.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        /// <summary>True when the finger went up as a tap (not a drag).</summary>
        public bool Tap;
        public Vector2 ScreenPosition;
        public Vector2 StartScreenPosition;

        /// <summary>The world point under the finger, distance away from the camera.</summary>
        public Vector3 GetWorldPosition(float distance, Camera camera = null)
        {
            camera = LeanTouch.GetCamera(camera);
            if (camera == null) return new Vector3(ScreenPosition.x, ScreenPosition.y, distance);
            return camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
        }
    }
}
