using UnityEngine;

/// <summary>
/// Plays its sound once when the object wakes.
/// </summary>
public class PlaySound : MonoBehaviour {

    public string _soundId;

	// Use this for initialization
	void Awake () 
	{
        SoundMgr.Instance.PlaySound( _soundId );
	}
}
