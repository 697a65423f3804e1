/*
 * Declares a global EventHandler taking one System.EventArgs, unlike System.EventHandler's
 * sender-and-args shape.
 */
using UnityEngine;

public delegate void EventHandler(System.EventArgs eventArgs);
