/*
 * Declares touch and destroy callbacks, each receiving the DropBoxCtrl concerned.
 */
using UnityEngine;

public delegate void DropBoxTouchCallBack(DropBoxCtrl ctrl);
public delegate void DropBoxDestroyCallBack(DropBoxCtrl ctrl);
