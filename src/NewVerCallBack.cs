/*
 * Declares a callback that hands over a NetworkInfo object.
 */
using UnityEngine;

public delegate void NewVerCallBack(NetworkInfo networkInfo);
