/*
 * Copies the channel chosen in the inspector into the static CurChannel in Start; before that,
 * CurChannel holds GENERAL, the enum's default value.
 */
using UnityEngine;

public class Channel : MonoBehaviour
{
    public enum ChannelCode
    {
        GENERAL,
        QIHOO,
        XIAOMI,
        HUAWEI,
        OPPO,
        QQ,
        UC
    }

    public static ChannelCode CurChannel;
    public ChannelCode channel;
    // Use this for initialization
    void Start()
    {
        CurChannel = channel;
    }
}
