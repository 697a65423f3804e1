/*
 * Declares a callback that receives a sandbag's integer id.
 */
using UnityEngine;

public delegate void SandbagDieCallBack(int sandbagId);
