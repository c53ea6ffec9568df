/*
 * Styles weapon icons by the Toggle state of the matching entry in weaponChosedList each time the
 * object is enabled. Selected icons are full size and white, the others 95% size and gray.
 */
using UnityEngine;
using UnityEngine.UI;
public class WeaponChosedEffect : MonoBehaviour
{
    public GameObject[] weaponIconList;
    public GameObject[] weaponChosedList; //显示武器选中外框
    void Start()
    {
    }

    void OnEnable()
    {
        FindChosedWeapon();
    }

    void Update()
    {
    }

    public void FindChosedWeapon()
    {
        // The two arrays are matched by index, so weaponIconList needs at least as many entries.
        // Each icon's first child is tinted along with it.
        for (int i = 0; i < weaponChosedList.Length; i++)
        {
            if (weaponChosedList[i].GetComponent<Toggle>().isOn == true)
            {
                weaponIconList[i].transform.localScale = new Vector3(1,1,1);
                weaponIconList[i].GetComponent<UnityEngine.UI.Image>().color = Color.white;
                weaponIconList[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
            else
            {
                weaponIconList[i].transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                weaponIconList[i].GetComponent<UnityEngine.UI.Image>().color = Color.gray;
                weaponIconList[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.gray;
            }

        }
    }
   
}
