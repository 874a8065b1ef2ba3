// Stand-in for the Unity engine's art assets and renderers (UnityEngine, UnityEngine.U2D): blank placeholders known by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        Color tint = Color.white;
        public Sprite sprite { get; set; }
        public Color color { get { return tint; } set { tint = value; } }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        [System.NonSerialized] readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string name)
        {
            Sprite s;
            // Any name yields a cached blank sprite; Unity gives null for a name not packed in the
            // atlas.
            if (!sprites.TryGetValue(name, out s)) sprites[name] = s = new Sprite { name = name };
            return s;
        }
    }
}
