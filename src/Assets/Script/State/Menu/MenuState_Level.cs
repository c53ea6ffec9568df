/*
 * Menu state named MenuState_Level whose only real work is OnSelectLevel. For a level id found in
 * levelDataMap, it loads that level's data and then switches to the Game1 scene.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

[System.Serializable]
public class MenuState_Level : BaseState
{
    public MenuState_Level()
        : base("MenuState_Level")
    { }

    public override void Update()
    {

    }
    public override bool CanEnter(string fromStateName)
    {
        return false;
    }
    public override void OnEnter()
    {
        Debug.Log("Enter State:" + mStateName);

    }
    public override void OnExit()
    {

    }
    public void OnSelectLevel(int levelID)
    {
        // An unknown id is ignored, and the scene doesn't change.
        if (StaticDataMgr.mInstance.levelDataMap.ContainsKey(levelID))
        {
            GameLogic.LoadLevelData(levelID);
            SceneManager.LoadScene("Game1");
        }
    }
    public override void OnButtonClicked(string buttonName, string param)
    {
    }
}
