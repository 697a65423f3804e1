using UnityEngine;
using System;

/// <summary>
/// 시작과 끝을 지정해주면 곡선형태로 이동시키는 클래스
/// </summary>
public class CurveTweenPos : MonoBehaviour 
{
    /// <summary>
    /// Curve progress from 0 to 1, expected to be driven from outside.
    /// </summary>
    public float _lerpT;

    /// <summary>
    /// 곡선의 정도
    /// </summary>
    public float _tweakSize;

    private Vector3 _tweak;
    private Vector3 _fromPos;
    private Vector3 _toPos;
    private Transform _transform;

    private bool _isInit = false;

    /// <summary>
    /// 곡선형이동 초기화
    /// </summary>
    /// <param name="goalPos"></param>
    public void Init(Vector3 goalPos)
    {
        this._transform = transform;

        this._fromPos = this._transform.position;
        this._toPos = goalPos;

        //시작위치와 도착위치의 수직 벡터를 구합니다.
        Vector3 forward = this._toPos - this._fromPos;
        forward.Normalize();

        // Chooses a helper axis not parallel to the path, so the cross product below does not
        // vanish.
        Vector3 tweakDirVec =
            Mathf.Abs(Vector3.Dot(forward, Vector3.up)) > 0.99f
            ? Vector3.forward
            : Vector3.up;

        Vector3 tweakVec = Vector3.Cross(tweakDirVec, forward);
        tweakVec.Normalize();

        //곡선의 정도 조절
        tweakVec *= this._tweakSize;

        //곡선의 방향을 랜덤하게 줌
        float angle = new System.Random().Next(360);
        Quaternion rot = Quaternion.AngleAxis(angle, forward);

        this._tweak = rot * tweakVec;

        this._isInit = true;
    }

    void Update ()
    {
        if(!this._isInit)
        {
            return;
        }

        // _lerp를 계산
        Vector3 lerpPos = Vector3.Lerp(_fromPos, _toPos, _lerpT);

        // from-to 의 lerp 되고있는 선위에 곡선 t를 더해줌
        // sin(pi*t)로 몇도인지를 구해서 길이를 구하는 방식
        Vector3 tPos = lerpPos + _tweak * Mathf.Sin(Mathf.PI * _lerpT);
        this._transform.position = tPos;
    }
}
