/*
 * ShowTip writes the text, waits one frame so the text rect reflects it, sizes the parent
 * background to that rect plus 50 in each dimension, and shows the first child.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 提示显示
/// </summary>
public class TipsShow : MonoBehaviour
{
    /// <summary>
    /// 提示文本
    /// </summary>
    public Text mTipStr;

    void Start()
    {
    }

    void Update()
    {
    }

    public void ShowTip(string str)
    {
        StartCoroutine(ShowTipString(str));
        // Cancelling first restarts the timer, so the tip hides 1 s after the latest call.
        CancelInvoke("TipUnActive");
        Invoke("TipUnActive", 1.0f);
    }

    IEnumerator ShowTipString(string str)
    {
        int mFrontSize = mTipStr.fontSize;
        mTipStr.text = str;
        yield return null;
        mTipStr.transform.parent.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(mTipStr.rectTransform.rect.width + 50, mTipStr.rectTransform.rect.height + 50);
        transform.GetChild(0).gameObject.SetActive(true);
    }

    void TipUnActive()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
