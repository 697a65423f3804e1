/*
 * Shows one sandbag in the album. It counts as obtained when its id is at or below the highest
 * sandbag id the player has reached. Tapping an obtained entry opens its detail view through an
 * event.
 */
using UnityEngine;

public class AlbumSandbagItemUiCtrl : UiCtrl
{
    public GameObject _getItemRoot;
    public GameObject _notGetItemRoot;
    public UISprite _iconSp;
    public UILabel _lvLb;
    public UILabel _nameLb;

    int _sandbagId;
    private bool _isGet;

    public void Init(int sandbagId)
    {
        SandbagDbData dbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(sandbagId);
        int getMaxId = ClCtrl.Instance.GetSandbagId();
        // E.g. with highest id 5, ids 1 to 5 are obtained and 6 is not.
        _isGet = (sandbagId <= getMaxId);

        _sandbagId = sandbagId;
        // The icon sprite name is built from the id.
        _iconSp.spriteName = "sandbag" + sandbagId;
        _lvLb.text = CapDbMgr.GetCap("value_level", dbData.id);
        _nameLb.text = CapDbMgr.GetCap(dbData.nameCapId);

        NGUITools.SetActive(_getItemRoot, _isGet);
        NGUITools.SetActive(_notGetItemRoot, !_isGet);
    }

    public void OnClick()
    {
        // Taps on unobtained entries are ignored.
        if (_isGet)
        {
            LvEventMgr.SendSandbagDetailViewEvent(new LvEventMgr.SandbagDetailViewEventArgs(_sandbagId));
        }
    }
}
