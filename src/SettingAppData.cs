using UnityEngine;

public class SettingAppData : MonoBehaviour
{
    /// <summary>
    /// Inspector flag kept with the app data.
    /// </summary>
    public bool _isForce;

    /// <summary>
    /// Android Real Version
    /// </summary>
    public int _androidRev;
}
