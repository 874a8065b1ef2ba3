// Stand-in for Lean Touch's LeanTouch (Lean.Touch); a plain replacement with the host's simulated tap and drag.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTouch : MonoBehaviour
    {
        private const int DragFrames = 10;

        /// <summary>current if set, else Camera.main.</summary>
        public static Camera GetCamera(Camera current, GameObject gameObject = null)
        {
            return current != null ? current : Camera.main;
        }

        /// <summary>
        /// Host-facing: a finger taps target. Its LeanSelectable is selected (OnSelect), one
        /// Engine.Step runs, then the finger goes up with Tap=true (OnSelectUp).
        /// </summary>
        public static void SimulateTap(GameObject target)
        {
            LeanSelectable selectable = Touchable(target);
            if (selectable == null) return;
            LeanFinger finger = NewFinger(target.transform.position);
            selectable.Select(finger);
            Engine.Step(Engine.FrameTime);
            finger.Tap = true;
            if (selectable != null) selectable.SelectUp(finger);
        }

        /// <summary>
        /// Host-facing: a finger presses target and drags to targetWorldPosition over 10
        /// Engine.Step frames, then goes up with Tap=false (OnSelectUp), then one more Engine.Step.
        /// </summary>
        public static void SimulateDrag(GameObject target, Vector3 targetWorldPosition)
        {
            LeanSelectable selectable = Touchable(target);
            if (selectable == null) return;
            LeanFinger finger = NewFinger(target.transform.position);
            Vector2 start = finger.ScreenPosition;
            Vector2 end = ToScreen(targetWorldPosition);
            selectable.Select(finger);
            for (int i = 1; i <= DragFrames; i++)
            {
                float p = (float)i / DragFrames;
                finger.ScreenPosition = new Vector2(start.x + (end.x - start.x) * p, start.y + (end.y - start.y) * p);
                Engine.Step(Engine.FrameTime);
            }
            if (selectable != null) selectable.SelectUp(finger);
            Engine.Step(Engine.FrameTime);
        }

        private static LeanSelectable Touchable(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return null;
            LeanSelectable selectable = target.GetComponent<LeanSelectable>();
            return selectable != null && selectable.enabled ? selectable : null;
        }

        private static LeanFinger NewFinger(Vector3 worldPosition)
        {
            LeanFinger finger = new LeanFinger();
            finger.ScreenPosition = ToScreen(worldPosition);
            finger.StartScreenPosition = finger.ScreenPosition;
            return finger;
        }

        private static Vector2 ToScreen(Vector3 worldPosition)
        {
            Camera camera = Camera.main;
            Vector3 screen = camera != null ? camera.WorldToScreenPoint(worldPosition) : worldPosition;
            return new Vector2(screen.x, screen.y);
        }
    }
}
