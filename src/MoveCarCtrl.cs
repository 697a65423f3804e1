/*
 * Runs repeated car passes. A coroutine waits _animTerm seconds and then calls Play. Play picks a
 * random sprite and direction, turns the car to match, tweens it between the two points in
 * _posInfo, and plays one of two move sounds. Init sets the light and restarts the coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class MoveCarCtrl : MonoBehaviour 
{
    public UISprite _carSp;
    public string[] _carSpName;

    public GameObject _lightGo;

    public TweenPosition _tweenPosition;
    public Vector3[] _posInfo;

    public float _animTerm;

    Coroutine _playCor;
    Quaternion _initRot;

    bool _isPause;

    void Awake()
    {
        // The rotation the car is placed with; each Play turns it from there.
        _initRot = transform.localRotation;
    }

    public void Init( bool isLight )
    {
        NGUITools.SetActive( _lightGo, isLight );

        // Stops any running loop first so repeated Init calls never leave two loops playing cars.
        if( _playCor != null )
        {
            StopCoroutine( _playCor );
        }
        _playCor = StartCoroutine( PlayCor( ) );
    }

    IEnumerator PlayCor()
    {
        // _isPause is checked only after each pass, so every wait is followed by one Play.
        do
        {
            yield return new WaitForSeconds(_animTerm);

            Play();

        } while (!_isPause);
    }

    void Play()
    {
        // Range with ints excludes the upper bound, giving 0 to 2, so _carSpName needs at least
        // three entries.
        int carRand = UnityEngine.Random.Range(0, 3);                    //차량 랜덤
        int dirRand1 = UnityEngine.Random.Range(0, 10000);                //방향 1 랜덤
        int dirRand2 = UnityEngine.Random.Range(0, 10000);                //방향 2 랜덤
        // An even dirRand1 turns the car 180 degrees and moves it from _posInfo[1] to _posInfo[0];
        // an odd one keeps the base rotation and moves from _posInfo[0] to _posInfo[1].
        float carRot = dirRand1 % 2 == 0 ? 180 : 0;
        int fromIdx = dirRand1 % 2 == 0 ? 1 : 0;
        int toIdx = dirRand1 % 2 == 0 ? 0 : 1;

        string carMoveSoundName = dirRand2 % 2 == 0 ? "CarMove1" : "CarMove2";

        _carSp.spriteName = _carSpName[carRand];

        // Starting from the stored rotation keeps the 180 degree turns from adding up across
        // passes.
        transform.localRotation = _initRot;
        transform.Rotate(new Vector3(0, carRot, 0));

        _tweenPosition.from = _posInfo[fromIdx];
        _tweenPosition.to = _posInfo[toIdx];

        // Rewinding the tween makes each pass start at the new from point.
        _tweenPosition.ResetToBeginning();
        _tweenPosition.PlayForward();

        SoundMgr.Instance.PlaySound(carMoveSoundName);
    }
}
