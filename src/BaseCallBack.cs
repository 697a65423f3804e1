/*
 * Declares a callback that reports one of three outcomes: Error, Pass or Fail.
 */
using UnityEngine;

public delegate void BaseCallBack(BaseCallBackResult result);
public enum BaseCallBackResult
{
	Error,
	Pass,
	Fail
}
