/*
 * Plays sound clips by ID and remembers which source each ID last used, so that effect can be
 * stopped, paused as a group or resumed. Every overload ends in the five-argument PlayEffectByID;
 * when no source is given, it reuses or creates one pooled source per ID under a persistent
 * AudioMgr object. s_playing, s_paused and s_pool are shared static state. PauseAllEffect fills
 * s_paused and RecoverAllEffect drains it, while ClearPool empties all three and destroys the
 * pooled objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效/音乐播放。按 ID 读取 Resources/audio/&lt;ID&gt; 的声音；不给 AudioSource 时用常驻的 AudioMgr 对象上
/// 每个 ID 一个的 AudioSource。暂停期间（isPause）只有强制播放的音效会响。
/// </summary>
public class AudioMusicManager
{
    public static bool isPause = false;

    // 正在播放（或暂停中）的音效：ID -> 声源
    static readonly Dictionary<string, AudioSource> s_playing = new Dictionary<string, AudioSource>();
    // PauseAllEffect 暂停的声源
    static readonly List<AudioSource> s_paused = new List<AudioSource>();
    // AudioMgr 上按 ID 建的声源
    static readonly Dictionary<string, AudioSource> s_pool = new Dictionary<string, AudioSource>();

    public static void PlayEffectByID(string id)
    {
        PlayEffectByID(id, null, 0f, false, false);
    }

    public static void PlayEffectByID(string id, AudioSource audio)
    {
        PlayEffectByID(id, audio, 0f, false, false);
    }

    public static void PlayEffectByID(string id, AudioSource audio, float delay)
    {
        PlayEffectByID(id, audio, delay, false, false);
    }

    /// <param name="delay">延时秒数</param>
    /// <param name="loop">循环（背景音乐）</param>
    /// <param name="isForce">暂停中也播放</param>
    public static void PlayEffectByID(string id, AudioSource audio, float delay, bool loop, bool isForce)
    {
        // A null or empty ID, or any non-forced call while paused, plays nothing and records
        // nothing.
        if (string.IsNullOrEmpty(id) || (isPause && !isForce))
        {
            return;
        }
        if (audio == null)
        {
            audio = GetPoolSource(id);
        }
        // The clip is loaded from Resources on every call, and a later call with the same ID
        // overwrites that ID's entry in s_playing.
        audio.clip = Resources.Load<AudioClip>("audio/" + id);
        audio.loop = loop;
        s_playing[id] = audio;
        if (delay > 0f)
        {
            AudioSource source = audio;
            // If StopEffectByID or ClearPool removes the ID before the delay ends, the check below
            // skips playback.
            TimerUtil.In(delay, () =>
            {
                if (source != null && s_playing.ContainsKey(id))
                {
                    source.Play();
                }
            });
        }
        else
        {
            audio.Play();
        }
    }

    /// <summary>
    /// Both 3D overloads route to the same call as the normal ones; any 3D behaviour comes from the
    /// settings of the AudioSource passed in.
    /// </summary>
    public static void Play3DEffectByID(string id, AudioSource audio)
    {
        PlayEffectByID(id, audio, 0f, false, false);
    }

    public static void Play3DEffectByID(string id, AudioSource audio, bool loop)
    {
        PlayEffectByID(id, audio, 0f, loop, false);
    }

    public static void PlayEffectForceByID(string id, AudioSource audio)
    {
        PlayEffectByID(id, audio, 0f, false, true);
    }

    public static void StopEffectByID(string id)
    {
        AudioSource audio;
        if (s_playing.TryGetValue(id, out audio))
        {
            s_playing.Remove(id);
            if (audio != null)
            {
                audio.Stop();
            }
        }
    }

    public static void PauseAllEffect()
    {
        // Nothing in this class sets isPause back to false; RecoverAllEffect resumes sources but
        // leaves the flag as it is.
        isPause = true;
        foreach (AudioSource audio in s_playing.Values)
        {
            // Only sources that are actually playing are remembered, so resuming does not restart
            // effects that had already ended.
            if (audio != null && audio.isPlaying)
            {
                audio.Pause();
                s_paused.Add(audio);
            }
        }
    }

    /// <summary>
    /// 继续暂停时正在播放的音效。
    /// </summary>
    public static void RecoverAllEffect()
    {
        for (int i = 0; i < s_paused.Count; i++)
        {
            if (s_paused[i] != null)
            {
                s_paused[i].Play();
            }
        }
        s_paused.Clear();
    }

    /// <summary>
    /// 离开战斗时清空：停掉所有音效，释放 AudioMgr 上按 ID 建的声源。
    /// </summary>
    public static void ClearPool()
    {
        foreach (AudioSource audio in s_playing.Values)
        {
            if (audio != null)
            {
                audio.Stop();
            }
        }
        s_playing.Clear();
        s_paused.Clear();
        foreach (AudioSource audio in s_pool.Values)
        {
            if (audio != null)
            {
                // Destroys each pooled child GameObject, not just its component; the AudioMgr
                // parent stays.
                Object.Destroy(audio.gameObject);
            }
        }
        s_pool.Clear();
    }

    static AudioSource GetPoolSource(string id)
    {
        AudioSource audio;
        // A destroyed pooled source compares equal to null in Unity, so it is replaced by a new
        // one.
        if (s_pool.TryGetValue(id, out audio) && audio != null)
        {
            return audio;
        }
        // The manager object is looked up by name whenever a new source is needed, and
        // DontDestroyOnLoad keeps it and its children across scene loads.
        GameObject mgr = GameObject.Find(FunctionSwitch.AUDIOMGR);
        if (mgr == null)
        {
            mgr = new GameObject(FunctionSwitch.AUDIOMGR);
            Object.DontDestroyOnLoad(mgr);
        }
        GameObject go = new GameObject(id);
        go.transform.SetParent(mgr.transform);
        audio = go.AddComponent<AudioSource>();
        s_pool[id] = audio;
        return audio;
    }
}
