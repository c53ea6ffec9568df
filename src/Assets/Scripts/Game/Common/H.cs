/*
 * Loads assets from Resources by the path folder/name; the sprite variant gives null when the
 * loaded asset is not a Sprite.
 */
using UnityEngine;

/// <summary>
/// 资源读取：Resources下 folder/name
/// </summary>
public static class H
{
    public static Object GetResource(string name, string folder)
    {
        return Resources.Load(folder + "/" + name);
    }

    public static Sprite GetResourceSprite(string name, string folder)
    {
        return Resources.Load(folder + "/" + name) as Sprite;
    }
}
