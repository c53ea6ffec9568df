/*
 * Shows one item's icon and owned count. It loads once on Start and again whenever
 * ItemCountChanged fires; the handler ignores the event's item id and always refreshes.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 特殊道具部件！
/// 
/// </summary>
public class MenuItemIcon : MonoBehaviour
{
    public Image itemIcon;
    public Text itemCountText;
    public int itemID;

    // Use this for initialization
    void Start()
    {
        LoadItemData();
        EventMgr.AddEventHandler("ItemCountChanged", LoadItemData);
    }
    void OnDestroy()
    {
        EventMgr.RemoveEventHandler("ItemCountChanged", LoadItemData);
    }
    void LoadItemData(string param = "")
    {
        // An unknown id leaves the icon and the text as they were.
        if (!StaticDataMgr.mInstance.itemDataMap.ContainsKey(itemID)) { return; }
        ItemData itemData = StaticDataMgr.mInstance.itemDataMap[itemID];
        int itemCount = GlobalData.GetItemCount(itemID);

        itemCountText.text = itemCount.ToString();
        itemIcon.sprite = H.GetResourceSprite(itemData.mResName, "ItemIcon");
        // Resizes the image to the sprite's pixel size, since sprites can differ in size.
        itemIcon.SetNativeSize();
    }
}
