/*
 * Drives the end-of-level result screen once GameLogic sets isEnd. OnEnable loads the player's
 * large portrait. Update fades a black backdrop in while Time.timeScale is at least 1, and
 * FixedUpdate raises a slowed timeScale back to 1, so the fade waits until time has recovered.
 * When the backdrop alpha reaches imageTarA, the isFirstWin flag allows one call to WinBalance or
 * LoseBalance. That call tweens the portrait and panel into place, saves stars and the passed
 * flag, and reports the outcome to Umeng analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GS_Result : MonoBehaviour
{
    public GameObject uiObject;
    public GameObject winReward;
    public GameObject loseReward;

    public Image backImage;
    /// <summary>
    /// Backdrop alpha on a 0–255 scale, divided by 255 when applied to the colour.
    /// </summary>
    public float imageA;
    public float imageTarA = 235.0f;
	public Image PlayerBigImage;
	public GameObject PlayerBigObj;
    public float timeCol = 1.5f;
    public bool isFirstWin = true;

	public Transform PlayerBigImagepos;
	public Transform WinCanvesPos;

    void Start()
	{
    }
	void OnEnable()
	{
		if(uiObject != null)
		{
			uiObject.SetActive(true);
		}

		PlayerBigImage.sprite = H.GetResourceSprite(GameLogic.mInstance.curPlayerData.mResName, "PlayerBigImg");
		PlayerBigImage.SetNativeSize ();

		if (GameLogic.mInstance.gameResult == EGameResult.EGR_Win) 
        {
			timeCol = 1.5f;
        }
    }
    void Update()
	{

        if(!GameLogic.mInstance.isEnd)
        {
            return;
        }

        if (imageA < imageTarA && Time.timeScale >= 1)
        {
            backImage.gameObject.SetActive(true);
            // Adding imageTarA per second makes the fade last about one second at normal time
            // scale; at 60 fps with target 235, each frame adds about 3.9.
            imageA += imageTarA * Time.deltaTime;
        }
        else if (imageA >= imageTarA && Time.timeScale >= 1)
        {
            // Clamps any overshoot from the last frame so the alpha never goes past the target.
            imageA = imageTarA;

            // isFirstWin is cleared before the call, so later frames in this branch skip both
            // panels.
            if (GameLogic.mInstance.gameResult == EGameResult.EGR_Lose && isFirstWin)
            {
                isFirstWin = false;
                LoseBalance();
            }

            if (GameLogic.mInstance.gameResult == EGameResult.EGR_Win && isFirstWin)
            {
                isFirstWin = false;
                WinBalance();
            }
        }

        backImage.color = new Color(0, 0, 0, imageA / 255);
    }

    void FixedUpdate()
    {
        if(Time.timeScale < 1)
        {
            // Speeds a slowed game back up by timeCol per elapsed step; the check below also pulls
            // any value above 1 down to exactly 1.
            Time.timeScale += timeCol * Time.deltaTime;
        }

        if(Time.timeScale >= 1)
        {
            Time.timeScale = 1;
        }
    }

	
	void TimeReStart()
	{
		Time.timeScale = 1;
	}

    public void OnClickGameReturnToMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    void WinBalance()
    {
		winReward.SetActive(true);
        PlayerBigImage.gameObject.SetActive (true);

		MovePlayerImage (PlayerBigObj, PlayerBigImagepos, 1.0f);	
		MoveImage (winReward, WinCanvesPos, 1.0f);

		// The stars value comes from GameLogic.stars, which SetStars fills during play.
		GlobalData.SetCurLevelStars(GameLogic.sCurLevelID, GameLogic.mInstance.stars);
		GlobalData.SetLevelPassedTag (GameLogic.sCurLevelID, true);

		Umeng.GA.FinishLevel ("level-" + GameLogic.sCurLevelID);
    }
	private void MoveImage(GameObject obj, Transform pos, float time)
	{
		iTween.MoveTo (obj, pos.position, time);
	}
	private void MovePlayerImage(GameObject obj, Transform pos, float time)
	{
		iTween.MoveTo (obj, pos.position, time);
	}
    void LoseBalance()
    {
        loseReward.SetActive(true);
        PlayerBigImage.gameObject.SetActive (true);
		MovePlayerImage (PlayerBigObj, PlayerBigImagepos, 1.0f);	
		MoveImage (loseReward, WinCanvesPos, 1.0f);

		GlobalData.SetCurLevelStars(GameLogic.sCurLevelID, GameLogic.mInstance.stars);
		// The lose path also saves the star count, but it marks the level as not passed.
		GlobalData.SetLevelPassedTag (GameLogic.sCurLevelID, false);

		Umeng.GA.FailLevel ("level-" + GameLogic.sCurLevelID);
    }

    void OnDisable()
	{
		if(uiObject != null)
		{
			uiObject.SetActive(false);
		}
	}
}
