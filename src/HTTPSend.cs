/*
 * Builds the login and save requests: each packs its fields into a Hashtable, JSON-encodes it with
 * NGUIJson into a single "msg" form field, and hands the form and callback to MsgSend, which posts
 * it and later calls back with the reply's data table.
 */
using UnityEngine;
using System.Collections;

public static class HTTPSend
{
    public static void FastLogin(MsgSend.CallBack callBack)
    {
        MsgSend.Instance.Send(NetConfig.USRINFO,BaseForm(),callBack);
    }

    /// <summary>
    /// Unlike FastLogin, this sends the id passed in rather than PlayerInfo.ID, along with the same
    /// device and channel fields.
    /// </summary>
    public static void ForceLogin(MsgSend.CallBack callBack,string id)
    {
        Hashtable table = new Hashtable();
        table["ID"] =id;
        table["DeviceID"] = PlayerInfo.DeviceID;
        table["Channel"] = Channel.CurChannel.ToString();

        MsgSend.Instance.Send(NetConfig.USRINFO, CustomForm(table), callBack);
    }

    public static void DataSave(string plotStr,string girlStr,MsgSend.CallBack callBack)
    {
        Hashtable table = new Hashtable();
        table["ID"] = PlayerInfo.ID;
        table["DeviceID"] = PlayerInfo.DeviceID;
        table["Channel"] = Channel.CurChannel.ToString();
        table["plotStr"] = plotStr;
        table["girlStr"] = girlStr;

        MsgSend.Instance.Send(NetConfig.DATASAVE, CustomForm(table), callBack);
    }

    /// <summary>
    /// Fills the ID, device and channel from PlayerInfo and Channel, and also logs the encoded
    /// message; CustomForm encodes the caller's table without logging.
    /// </summary>
    private static WWWForm BaseForm()
    {
        WWWForm form = new WWWForm();

        Hashtable table = new Hashtable();
        table["ID"] = PlayerInfo.ID;
        table["DeviceID"] = PlayerInfo.DeviceID;
        table["Channel"] = Channel.CurChannel.ToString();

        form.AddField("msg", NGUIJson.jsonEncode(table));

        Debug.Log("msg:" + NGUIJson.jsonEncode(table));

        return form;
    }

    private static WWWForm CustomForm(Hashtable table)
    {
        WWWForm form = new WWWForm();
        form.AddField("msg", NGUIJson.jsonEncode(table));
        return form;
    }
}
