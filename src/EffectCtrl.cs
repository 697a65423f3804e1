/*
 * Drives one effect object. On Awake it hides every object in _activeList, and callers can then
 * reveal some of them, fill labels, play a clip or set an animator trigger. Animation events come
 * back through the AnimEvent methods and are forwarded to the callback given to SetCallBack,
 * together with this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectCtrl : MonoBehaviour
{
    public GameObject[] _activeList;
    public UILabel[] _labelList;

    EffectCallback _cb;

    void Awake()
    {
        ActiveListInit();
    }

    void Start ()
    {
    }

    public void Init()
    {
    }
	
    public void SetCallBack( EffectCallback cb )
    {
        _cb = cb;
    }

    public void SetPos( Vector3 pos )
    {
        transform.position = pos;
    }

    /// <summary>
    /// Forwards the event only when a callback has been registered, so events fired before
    /// SetCallBack are dropped.
    /// </summary>
    public void AnimEventCb( AnimEventType type )
    {
      if (_cb != null )
      {
        _cb( type, this );
      }
    }

    /// <summary>
    /// Reports a Touch event and needs SetCallBack to have run first.
    /// </summary>
    public void AnimEventTouch()
    {
        _cb(AnimEventType.Touch, this);
    }

    public void AnimEventDestroy()
    {
      //이펙트 파괴
      GameObject.Destroy( gameObject );
    }

    public void AnimEventPlaySound( string id )
    {
    }

    /// <summary>
    /// Walks the Animation's states to find a clip with this name, then plays it, rewinds it to 0
    /// and samples it so the first frame shows at once; a name with no matching state does nothing.
    /// </summary>
    public void PlayAnim( string clipName )
    {
        Animation anim = GetComponent<Animation>();

        foreach (AnimationState state in anim)
        {
            if (state.clip.name == clipName)
            {
                anim.clip = anim.GetClip(clipName);
                anim.Play(clipName);

                state.time = 0.0f;
                anim.Sample();

                break;
            }
        }
    }

    public void SetTrigger( string triggerName )
    {
      Animator animator = GetComponent<Animator>();
      animator.SetTrigger( triggerName );
    }

    void ActiveListInit()
    {
        for ( int i = 0; i < _activeList.Length; i++ )
        {
            NGUITools.SetActive(_activeList[i].gameObject, false);
        }
    }

    public void ShowActiveIndex(int index)
    {
        // Indices at or past the end of the list are ignored.
        if ( _activeList.Length > index )
        {
            NGUITools.SetActive(_activeList[index].gameObject, true );
        }
    }

    /// <summary>
    /// Shows the first count entries and hides the rest; with four entries and count 2, entries 0
    /// and 1 show and 2 and 3 hide.
    /// </summary>
    public void ShowActiveListCount(int count)
    {
        for ( int i = 0; i < _activeList.Length; i++ )
        {
            bool isActive = true;
            if ( i >= count )
            {
                isActive = false;
            }

            NGUITools.SetActive(_activeList[i].gameObject, isActive );
        }
    }

    public void SetLabelList( List<string> value )
    {
        // value must not be longer than _labelList; labels past value.Count keep their text.
        for ( int i = 0; i < value.Count; i++ )
        {
            _labelList[i].text = value[i];
        }
    }
}
