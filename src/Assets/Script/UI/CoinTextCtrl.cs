/*
 * Keeps a Text label showing GlobalData's coin total. It refreshes on enable and on each
 * "CoinChanged" event, and unsubscribes when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinTextCtrl : MonoBehaviour
{
    public Text text ;

    void OnEnable()
    {
        UpdateCoin(string.Empty);
        EventMgr.AddEventHandler("CoinChanged", UpdateCoin);
    }
    void OnDisable()
    {
        EventMgr.RemoveEventHandler("CoinChanged", UpdateCoin);
    }

    void UpdateCoin(string param)
    {
        // Falls back to a Text on the same object when none was assigned.
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        if (text != null)
        {
            text.text = GlobalData.GetCoin().ToString();
        }
    }
}
