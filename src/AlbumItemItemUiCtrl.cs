/*
 * Shows one album item as obtained or not. It counts as obtained when an item equipped in the same
 * parts slot has an equal or higher grade.
 */
using UnityEngine;

public class AlbumItemItemUiCtrl : MonoBehaviour
{
    public GameObject _getItemRoot;
    public GameObject _notGetItemRoot;
    public UISprite _iconSp;
    public UILabel _descLb;

    public void Init(int itemId)
    {
        ItemDbData dbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemId);
        int equipId = ClCtrl.Instance.GetEquipItemId(dbData.Parts);

        bool getAble = false;
        // An equip id of 0 or less leaves it unobtained; e.g. equipped grade 3 makes this grade 2
        // item obtained, while grade 4 stays unobtained.
        if (equipId > 0)
        {
            ItemDbData equipDb = DbSingleton<ItemDbMgr>.Instance.GetDbData(equipId);
            getAble = (dbData.grade <= equipDb.grade) ? true : false;
        }

        _descLb.text = CapDbMgr.GetCap("item_desc_value", ViewFunc.GetItemDesc(dbData.Parts), dbData.value);
        _iconSp.spriteName = dbData.spName;

        NGUITools.SetActive(_getItemRoot, getAble);
        NGUITools.SetActive(_notGetItemRoot, !getAble);
    }
}
