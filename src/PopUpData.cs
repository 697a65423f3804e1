/*
 * Empty base for the data each popup casts in Activate.
 */
using UnityEngine;

public class PopUpData
{
}
