/*
 * Plays looping background music and sound effects, and keeps on/off flags and volumes in
 * PlayerPrefs so they survive between sessions. Awake registers the component as the shared
 * instance, takes the AudioSource on its GameObject for music and restores both saved volumes.
 * Clips load from Resources through LoadAudioClip and are cached in a hashtable keyed by path.
 * Effects either play once at a point or play on a single, lazily created persistent source. Each
 * flag is kept in step with its volume: a volume of zero clears the flag, and switching the flag
 * on resets the volume to 0.5.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    public static string BackSoundKey = "SoundBackSound";
    public static string EffectSoundKey = "SoundEffect";
    public static string BackSoundVolumeKey = "BackSoundVolume";
    public static string EffectSoundVolumeKey = "EffectSoundVolume";
    private static SoundManager _instance;

    /// <summary>
    /// Cache of AudioClip values keyed by the resource path they were loaded from.
    /// </summary>
    private Hashtable sounds = new Hashtable();

    public AudioSource audioResource { get; private set; }

    public AudioSource onlySeAudioResource { get; private set; }

    public static SoundManager Instance
    {
        get
        {
            // Awake assigns _instance, so once the component has woken this returns that
            // component; before that, a new one is made on its own object with an AudioSource.
            if (_instance == null)
            {
                _instance = new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Path last passed to PlayBacksound; the flag and volume setters use it to restart or stop the
    /// current music.
    /// </summary>
    string curClipName;

    /// <summary>
    /// In-memory effect volume, restored in Awake and applied by Play(string).
    /// </summary>
    private float effectSoundVolume;

    private void Awake()
    {
        _instance = this;

        audioResource = GetComponent<AudioSource>();

        // With nothing saved, music starts at 0.5 and effects at 1.
        audioResource.volume = PlayerPrefs.GetFloat(BackSoundVolumeKey, 0.5f);

        effectSoundVolume = PlayerPrefs.GetFloat(EffectSoundVolumeKey, 1);
    }

    private void Add(string key, AudioClip value)
    {
        // The Hashtable indexer gives null for a missing key. This check therefore keeps the first
        // clip stored for a path and skips null clips, so Hashtable.Add never meets a duplicate
        // key.
        if (sounds[key] != null || value == null)
        {
            return;
        }

        sounds.Add(key, value);
    }

    private AudioClip Get(string key)
    {
        if (sounds[key] == null)
        {
            return null;
        }

        return sounds[key] as AudioClip;
    }

    #region AudioClip资源加载与缓存

    public AudioClip LoadAudioClip(string path)
    {
        // A failed load is not cached, because Add drops null. For example, a missing "Sound/x"
        // goes back to Resources.Load on every call.
        AudioClip clip = Get(path);

        if (clip == null)
        {
            clip = Resources.Load<AudioClip>(path);
            Add(path, clip);
        }

        return clip;
    }

    #endregion

    #region 背景声音
    /// <summary>
    /// 是否可以播放背景声音
    /// </summary>
    public bool CanPlayBackSound()
    {
        // A missing key defaults to 1, so music is on for a player with no saved setting.
        var playSound = PlayerPrefs.GetInt(BackSoundKey, 1);

        return playSound == 1;
    }

    /// <summary>
    /// 设置是否可以播放背景声音
    /// </summary>
    public void SetCanPlayBackSound(bool flag)
    {
        if (flag)
        {
            PlayerPrefs.SetInt(BackSoundKey, 1);

            audioResource.volume = 0.5f;

            PlayerPrefs.SetFloat(BackSoundVolumeKey, 0.5f);
        }
        else
        {
            PlayerPrefs.SetInt(BackSoundKey, 0);

            audioResource.volume = 0;

            PlayerPrefs.SetFloat(BackSoundVolumeKey, 0);
        }

        // Applies the new flag to the current track: it resumes when switched on and stops when
        // switched off.
        if (curClipName != null)
        {
            PlayBacksound(curClipName, flag);
        }
    }

    /// <summary>
    /// Saves the same flag and volume as SetCanPlayBackSound but leaves the current track
    /// untouched.
    /// </summary>
    public void SetCanPlayBackSoundFlag(bool flag)
    {
        if (flag)
        {
            PlayerPrefs.SetInt(BackSoundKey, 1);

            audioResource.volume = 0.5f;

            PlayerPrefs.SetFloat(BackSoundVolumeKey, 0.5f);
        }
        else
        {
            PlayerPrefs.SetInt(BackSoundKey, 0);

            audioResource.volume = 0;

            PlayerPrefs.SetFloat(BackSoundVolumeKey, 0);
        }
    }

    /// <summary>
    /// 播放背景音乐,以Resources为根目录,".ogg|.mp3"文件除外,如:/Resources/Sound/wall.ogg这传参Sound/wall
    /// </summary>
    public void PlayBacksound(string name, bool canPlay)
    {
        curClipName = name;

        // The path's last part is compared with the loaded clip's name. A clip loaded from
        // "Sound/wall" is named "wall", so asking for "Sound/wall" again with canPlay true leaves
        // it playing without a restart.
        if (audioResource.clip != null && name.Substring(name.LastIndexOf('/') + 1) == audioResource.clip.name)
        {
            if (!canPlay)
            {
                audioResource.Stop();
                audioResource.clip = null;
            }
            return;
        }

        if (canPlay)
        {
            audioResource.loop = true;

            audioResource.clip = LoadAudioClip(name);

            audioResource.Play();
        }
        else
        {
            audioResource.Stop();

            audioResource.clip = null;
        }
    }
    #endregion

    #region 游戏互斥音效
    /// <summary>
    /// 是否可以播放游戏音效
    /// </summary>
    public bool CanPlaySoundEffect()
    {
        // A missing key counts as on, matching the background flag's default.
        return PlayerPrefs.GetInt(EffectSoundKey, 1) == 1;
    }

    /// <summary>
    /// 设置是否可以播放游戏音效
    /// </summary>
    public void SetCanPlaySoundEffect(bool flag)
    {
        if (flag)
        {
            PlayerPrefs.SetInt(EffectSoundKey, 1);
            // Turning effects on resets their volume to 0.5 rather than restoring an earlier
            // value.
            SetEffectSoundVolume(0.5f);
        }
        else
        {
            PlayerPrefs.SetInt(EffectSoundKey, 0);
            SetEffectSoundVolume(0);
        }
    }

    #endregion

    #region 背景音量Key

    /// <summary>
    /// 设置背景声音的音量
    /// </summary>
    public void SetBackSoundVolume(float volumeNum)
    {
        audioResource.volume = volumeNum;

        PlayerPrefs.SetFloat(BackSoundVolumeKey, volumeNum);

        // A positive volume re-enables music and resumes the current track. A volume of zero only
        // clears the flag, and the source keeps playing at volume 0.
        if (volumeNum > 0)
        {
            PlayerPrefs.SetInt(BackSoundKey, 1);
            if (curClipName != null)
            {
                PlayBacksound(curClipName, true);
            }
        }
        else
        {
            PlayerPrefs.SetInt(BackSoundKey, 0);
        }
    }

    /// <summary>
    /// 获取并返回当前背景声音音量
    /// </summary>
    public float GetBackSoundVolume()
    {
        // Reads the saved value, not audioResource.volume, with the same 0.5 default as Awake.
        return PlayerPrefs.GetFloat(BackSoundVolumeKey, 0.5f);
    }

    #endregion

    #region 游戏性音效音量Key
    /// <summary>
    /// 设置游戏性音效的声音
    /// </summary>
    public void SetEffectSoundVolume(float volumeNum)
    {
        effectSoundVolume = volumeNum;

        PlayerPrefs.SetFloat(EffectSoundVolumeKey, volumeNum);

        if (volumeNum > 0)
        {
            PlayerPrefs.SetInt(EffectSoundKey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(EffectSoundKey, 0);
        }
    }
    /// <summary>
    /// 获取并返回当前游戏性音效声音
    /// </summary>
    public float GetEffectSoundVolume() {
        // Returns the in-memory value set by Awake or SetEffectSoundVolume.
        return effectSoundVolume;
    }

	#endregion 

	#region 游戏中的互斥性音效

	/// <summary>
	/// 播放游戏特效
	/// </summary>
	public void Play(AudioClip clip, Vector3 position)
    {
        if (!CanPlaySoundEffect())
        {
            return;
        }

        // This overload plays at the default volume; effectSoundVolume is not applied here.
        AudioSource.PlayClipAtPoint(clip, position);
    }

    public void Play(string name)
    {
        if (!CanPlaySoundEffect())
        {
            return;
        }

        AudioClip clip = LoadAudioClip(name);

        if (clip == null)
        {
            return;
        }

        // PlayClipAtPoint creates a temporary source that removes itself once the clip ends, so
        // overlapping calls each play independently.
        AudioSource.PlayClipAtPoint(clip, Vector3.zero, effectSoundVolume);
    }

    /// <summary>
    /// 停止声音
    /// </summary>
    public void StopSoundEffect()
    {
        // Stops every active AudioSource except the music one, including the persistent effect
        // source and temporary PlayClipAtPoint sources.
        AudioSource[] objs = FindObjectsOfType<AudioSource>();

        if (objs != null && objs.Length > 0)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i] != audioResource)
                {
                    objs[i].Stop();
                }
            }
        }
    }

    #endregion

    #region 游戏中的非互斥性音效

    /// <summary>
    /// 播放游戏游戏中非互斥的独立音效
    /// </summary>
    public void PlayOnlySe(string path, bool isLoop = false)
    {
        if (!CanPlaySoundEffect())
        {
            return;
        }

        // Created on first use, and DontDestroyOnLoad keeps it alive across scene loads.
        if (onlySeAudioResource == null)
        {
            GameObject obj = new GameObject("OnlySeAudioResource");

            onlySeAudioResource = obj.AddComponent<AudioSource>();

            DontDestroyOnLoad(obj);
        }

        AudioClip clip = LoadAudioClip(path);

        if (clip == null)
        {
            return;
        }

        // Setting a new clip on the one shared source replaces whatever it was playing, so only
        // one such effect sounds at a time.
        onlySeAudioResource.loop = isLoop;

        onlySeAudioResource.clip = clip;

        onlySeAudioResource.Play();
    }

    /// <summary>
    /// 停止独立音效
    /// </summary>
    public void StopOnlySe()
    {
        if (onlySeAudioResource == null)
        {
            return;
        }

        onlySeAudioResource.Stop();
    }

    /// <summary>
    /// 独立音效：停止Loop，特别注意：真正停止需要播放完整个音频
    /// </summary>
    public void StopOnlySeSlow()
    {
        if (onlySeAudioResource == null)
        {
            return;
        }

        // Clearing loop lets the current pass finish and then stops, unlike StopOnlySe, which cuts
        // it off at once.
        onlySeAudioResource.loop = false;
    }
    #endregion
}
