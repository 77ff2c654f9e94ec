/*
 * Sends a click for this row's ad by reading the app key from the AppKey label under the row's
 * parent and passing it to csCrossShock.Get_Click.
 */
using UnityEngine;

public class csCrossShockItem : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }


    /// <summary>
    /// 개별 아이템 클릭시 URL 이동 처리// UIButoonMessage 사용 안함
    /// </summary>
    void showCrossShockAD()
    {
        GameObject.Find("CrossShockManager").GetComponent<csCrossShock>().Get_Click( transform.parent.FindChild("AppKey").GetComponent<UILabel>().text);
    }
}
