/*
 * Shows toast messages from a pool of ToastCtrl prefabs under the object tagged "PopUp", reusing
 * any toast that is not showing. After each toast, further requests are dropped, not queued, for
 * _delayTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToastMgr : MonoBehaviour
{
    public float _delayTime;

    private List<ToastCtrl> _toastList = new List<ToastCtrl>();

    private GameObject _rootGo;

    private bool _isDelay = false;

    void Start()
    {
        _rootGo = GameObject.FindWithTag( "PopUp" );
    }

    public void SendToastMsg( string msg, ToastStatus status )
    {
        if( _isDelay )
        {
            return;
        }

        GetToastCtrl().Init( msg, status );
        StartCoroutine( DelayShowTime() );
    }

    public void ClearToastList()
    {
        // Only the references are dropped; the toast objects are not destroyed here, and Start is
        // the only place that sets the root.
        _rootGo = null;
        _toastList.Clear();
    }

    IEnumerator DelayShowTime()
    {
        _isDelay = true;
        yield return new WaitForSeconds(_delayTime);
        _isDelay = false;
    }

    private ToastCtrl GetToastCtrl()
    {
        ToastCtrl toast = null;

        for( int i = 0;i < _toastList.Count;i++ )
        {
            if(!_toastList[i].IsShow())
            {
                toast = _toastList[i];
                break;
            }
        }

        if(toast == null)
        {
            GameObject toastPref = PrefabFunc.InstantiatePrefab( PopUpId.ToastMsg, _rootGo );
            toast = toastPref.GetComponent<ToastCtrl>();
            _toastList.Add( toast );
        }

        return toast;

    }
}
