/*
 * Declares a callback that receives the integer id of an item.
 */
using UnityEngine;

public delegate void ItemUpgradeCallBack(int itemId);
