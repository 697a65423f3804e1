/*
 * Declares a callback that delivers a single integer result.
 */
using UnityEngine;

public delegate void IntCallBack(int result);
