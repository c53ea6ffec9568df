using UnityEngine;
using UnityEngine.UI;


public class LevelStarsShow : MonoBehaviour {
	public Sprite[] starImages;
	public Image[] stars;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Earned stars get starImages[0] and the rest get [1]. For example, 2 of 3 gives [0],[0],[1].
	/// A starNum above stars.Length throws.
	/// </summary>
	public void DisPlayStars(int starNum)
	{
        for (int i = 0; i < starNum; ++i)
        {
            stars[i].sprite = starImages[0];
        }
        for (int i = starNum; i < stars.Length; ++i)
        {
            stars[i].sprite = starImages[1];
        }
	}
}
