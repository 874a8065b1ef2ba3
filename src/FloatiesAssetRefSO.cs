/*
 * A ScriptableObject that pairs an array of float entries with a sprite atlas and finds an entry's
 * default sprite by its sprite name.
 */
using Papae.UnitySDK.Managers;
using UnityEngine;
using UnityEngine.U2D;

[CreateAssetMenu(fileName = "DefaultFloaties", menuName = "Worlds/Floaties", order = 12)]
public class FloatiesAssetRefSO : ScriptableObject
{

    public FloatAssetRef[] Floaties;

    public SpriteAtlas AtlasFloaties;

    public Sprite GetFloatDefaultSprite(int floatIndex)
    {
        // floatIndex must be a valid index into Floaties.
        return AtlasFloaties.GetSprite(Floaties[floatIndex].SpriteName);
    }
}
