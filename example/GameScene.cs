// The host's Game scene and the prefabs and animator set-ups the game loads by name.
using UnityEngine;

public static partial class Host
{
    static void BuildGame()
    {
    }

    static void RegisterPrefabs()
    {
    }
}
