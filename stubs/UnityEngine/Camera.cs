// Stand-in for the Unity engine's Camera (UnityEngine): a plain 1:1 screen/world mapping that follows the camera's position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal override void OnAttached() { Engine.cameras.Add(this); }
        internal override void OnRemoved() { Engine.cameras.Remove(this); }

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.cameras)
                {
                    if (!c.live) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(position.x - cam.x, position.y - cam.y, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(position.x + cam.x, position.y + cam.y, position.z);
        }
    }
}
