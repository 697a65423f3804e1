/*
 * Plays background music on one looping AudioSource and sound effects on a growing pool of
 * AudioSources, all added as components to the GameObject tagged "Audio". On first use, each clip
 * is loaded from Resources at the path in the sound DB and cached by sound id for later plays. The
 * lazily created Instance runs Init before it is returned. Both play paths check the player's BGM
 * and sound settings from ClCtrl.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioClipPool
{
    public string _soundId;
    public AudioClip _clip;

    public AudioClipPool( string soundId, AudioClip clip )
    {
        _soundId = soundId;
        _clip = clip;
    }
}

public class AudioSourcePool
{
    public string _soundId;
    public AudioSource _source;

    public AudioSourcePool( string soundId, AudioSource source )
    {
        _soundId = soundId;
        _source = source;
    }
}

public class SoundMgr
{

    private List<AudioClipPool> _audioClipPoolList = new List<AudioClipPool>();
    private List<AudioSource> _soundSourceList = new List<AudioSource>();

    private AudioSourcePool _bgmSource;
    private GameObject _parent;

    private static SoundMgr _instance;

    public static SoundMgr Instance
    {
        get
        {
            if( _instance == null )
            {
                _instance = new SoundMgr();
                _instance.Init();
            }

            return _instance;
        }
    }

    public void Reset()
    {
        // Only the static reference is cleared. The next Instance access builds a new manager, and
        // its Init adds another AudioSource to the Audio object.
        _instance = null;
    }

    public void Init()
    {
        _parent = GameObject.FindWithTag( "Audio" );

        AudioSource bgmSource = _parent.AddComponent<AudioSource>();

        // The empty id lets the first PlayBgm call with a real id pass the same-track check.
        _bgmSource = new AudioSourcePool( string.Empty, bgmSource );
        _soundSourceList.Clear();
    }

    public void PlayBgm( string soundId )
    {
        // Requesting the track that is already set does nothing, so the track is not restarted.
        if(_bgmSource._soundId.Equals(soundId))
        {
            return;
        }

        AudioClip clip = GetAudioClip( soundId );

        _bgmSource._source.Stop();
        _bgmSource._source.clip = clip;
        _bgmSource._source.loop = true;
        _bgmSource._soundId = soundId;

        // With BGM off the clip is still assigned, so the parameterless PlayBgm can start it
        // later.
        if( ClCtrl.Instance.GetSettingSaveData()._isBgmOn )
        {
            _bgmSource._source.Play();
        }

    }

    public void PlayBgm()
    {
        _bgmSource._source.Play();
    }

    public void StopBgm()
    {
        _bgmSource._source.Stop();
    }

    public void PlaySound( string soundId )
    {
        if( !ClCtrl.Instance.GetSettingSaveData()._isSoundOn )
        {
            return;
        }

        AudioClip clip = GetAudioClip( soundId );

        AudioSource source = GetAudioSource();
        source.Stop();
        source.clip = clip;
        source.loop = false;
        source.Play();
    }

    private AudioClip GetAudioClip( string soundId )
    {
        for( int i = 0; i < _audioClipPoolList.Count; i++ )
        {
            if( string.Equals( _audioClipPoolList[i]._soundId, soundId ) )
            {
                return _audioClipPoolList[i]._clip;
            }
        }

        SoundDbData dbData = DbSingleton<SoundDbMgr>.Instance.GetDbData( soundId );
        AudioClip clip = Resources.Load( dbData.path, typeof( AudioClip ) ) as AudioClip;

        _audioClipPoolList.Add( new AudioClipPool( soundId, clip ) );

        return clip;
    }

    private AudioSource GetAudioSource()
    {
        // A source is reused once it has stopped. Overlapping effects each get a new source, which
        // then stays in the pool.
        for( int i = 0; i < _soundSourceList.Count; i++ )
        {
            if(!_soundSourceList[i].isPlaying)
            {
                return _soundSourceList[i];
            }
        }

        AudioSource source = _parent.AddComponent<AudioSource>();
        _soundSourceList.Add( source );

        return source;
    }

    
}
