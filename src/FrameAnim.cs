/*
 * Plays a frame animation by changing _animSp's sprite name through _spNameList, one step every
 * _animTime seconds. After the last name it either waits _waitTime seconds and restarts from the
 * first frame, or stops and hides the object. Init starts playback, and Awake calls it when
 * _awakeStart is set.
 */
using UnityEngine;

public class FrameAnim : MonoBehaviour {

    public string[] _spNameList;

    /// <summary>
    /// 애니메이션 설정
    /// </summary>
    public UISprite _animSp;
    public float _animTime;
    public float _waitTime;
    public bool _awakeStart;
    public bool _isLoop;
    public int _loopCnt;

    int _animIdx;
    int _nowLoopCnt;
    bool _isAnim;
    bool _isWait;
    float _nowTime;
    float _nowWaitTime;

    void Awake()
    {
        if (_awakeStart)
        {
            Init( transform.localPosition );
        }
    }
    
    public void Init( Vector3 startPos )
    {
        transform.localPosition = startPos;
        _isAnim = true;
        // _nowLoopCnt counts the passes left. It is reset here so a restarted animation gets its
        // full count again.
        _nowLoopCnt = _loopCnt;

        NGUITools.SetActive( gameObject, true );
    }

    public bool IsActive()
    {
        return _isAnim;
    }
	
	// Update is called once per frame
    void Update ()
    {
        if (_isAnim)
        {
            if ( _isWait )
            {
                _nowWaitTime += Time.deltaTime;
                if ( _nowWaitTime >= _waitTime )
                {
                    // The wait is over, so the index goes back to 0 and the first frame is shown.
                    _animIdx = 0;
                    NextAnim();

                    _isWait = false;
                }
            }
            else
            {
                _nowTime += Time.deltaTime;
                if ( _nowTime >= _animTime )
                {
                    // Moves to the next frame; NextAnim resets _nowTime only when the index is
                    // still in range.
                    _animIdx++;
                    NextAnim();
                }
            }
        }
    }

    void NextAnim()
    {
        if ( _animIdx < _spNameList.Length)
        {
            _animSp.spriteName = _spNameList[ _animIdx ];

            _nowTime = 0;
        }
        else
        {
            // With _isLoop false and _loopCnt 3, the first pass leaves 2 and the second leaves 1,
            // so both wait and replay; the third pass finds 1, which fails the test, so it stops.
            // That makes three passes in all.
            if ( _isLoop || _nowLoopCnt > 1 )
            {
                _isWait = true;
                _nowWaitTime = 0;

                _nowLoopCnt--;
            }
            else
            {
                // Resets the index and timer so a later Init starts from a clean state.
                _animIdx = 0;
                _isAnim = false;

                _nowTime = 0;

                NGUITools.SetActive( gameObject, false );
            }
        }
    }
}
