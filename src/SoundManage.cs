/*
 * Plays background music and one-shot sounds through two AudioSources found under
 * ViewGlobal.Logic. Plot music and effects come from PlotData by byte id. UI and girl sounds come
 * from two dictionaries that Init fills from Resources, keyed by clip name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理
/// </summary>
public class SoundManage : MonoBehaviour
{
    private static AudioSource bgMusic;
    private static AudioSource sound;

    private static Dictionary<string, AudioClip> soundDic = new Dictionary<string, AudioClip>();
    private static Dictionary<string, AudioClip> girlSoundDic = new Dictionary<string, AudioClip>();

	// Use this for initialization
	public static void Init () 
    {
        bgMusic = ViewGlobal.Logic.transform.Find("BGM").GetComponent<AudioSource>();
        sound = ViewGlobal.Logic.transform.Find("Sound").GetComponent<AudioSource>();
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Sound/UISound");
        for (int i = 0; i < clips.Length; i++)
        {
            soundDic.Add(clips[i].name, clips[i]);
        }
        clips = Resources.LoadAll<AudioClip>("Sound/GirlSound");
        for (int i = 0; i < clips.Length; i++)
        {
            girlSoundDic.Add(clips[i].name, clips[i]);
        }
	}
	
	
    /// <summary>
    /// Disabling the component silences that channel until it is enabled again.
    /// </summary>
    public static void EnabelMusic(bool value)
    {
        bgMusic.enabled = value;
    }

    public static void EnabelSound(bool value)
    {
        sound.enabled = value;
    }

    public static void MusicPlay(byte id)
    {
        // An id missing from PlotData gives a null clip.
        bgMusic.clip = PlotData.GetSound(id);
        bgMusic.Play();
    }

    public static void SoundPlay(byte id)
    {
        sound.PlayOneShot(PlotData.GetSound(id));
    }

    /// <summary>
    /// 主页面背景音乐
    /// </summary>
    public static void PlayMain()
    {
        bgMusic.clip = soundDic["sound_main"];
        bgMusic.Play();
    }

    public static void SoundPlay(string id)
    {
        // An unknown name throws KeyNotFoundException.
        sound.PlayOneShot(soundDic[id]);
    }

    public static void GirlSoundPlay(string id)
    {
        sound.PlayOneShot(girlSoundDic[id]);
    }
}
