using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects by their Resources path on sources of its own object, which is made on first
/// use and kept across scenes.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[AudioManager]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioManager>();
            }
            return instance;
        }
    }

    private List<AudioSource> sources = new List<AudioSource>();

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path">Resources下的路径</param>
    /// <param name="volume">音量</param>
    /// <param name="delay">延迟秒数</param>
    public void PlaySoundEffect(string path, float volume, float delay)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip != null)
        {
            StartCoroutine(LatePlay(clip, volume, delay));
        }
    }

    private IEnumerator LatePlay(AudioClip clip, float volume, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        AudioSource source = sources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            sources.Add(source);
        }
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }
}
