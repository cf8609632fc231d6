/*
 * Open finds the option panel and binds its music and sound buttons on first use, then shows it;
 * each button flips its own flag and passes it to SoundManage.
 */
using UnityEngine;

/// <summary>
/// 设置：音乐与音效开关
/// </summary>
public class ViewOption
{
    private static bool isInit;

    private static GameObject Panel;

    /// <summary>
    /// Both start true on every run and are not read from SoundManage, so each button's first click
    /// passes false.
    /// </summary>
    private static bool music = true;
    private static bool sound = true;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
    }

    static void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("HomePanel/Option").gameObject;

        UIButton btn_Music = Panel.transform.Find("Btn_Music").GetComponent<UIButton>();
        UIButton btn_Sound = Panel.transform.Find("Btn_Sound").GetComponent<UIButton>();

        EventDelegate.Set(btn_Music.onClick, ClickMusic);
        EventDelegate.Set(btn_Sound.onClick, ClickSound);
    }

    static void ClickMusic()
    {
        music = !music;
        SoundManage.EnabelMusic(music);
    }

    static void ClickSound()
    {
        sound = !sound;
        SoundManage.EnabelSound(sound);
    }
}
