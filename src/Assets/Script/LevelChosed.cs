/*
 * Holds an Image and a Text reference, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChosed : MonoBehaviour {
    public Image levelLock;
    public Text levelCnt;
}
