/*
 * Runs HTTP posts as coroutines on the MsgSend component of the Logic object, showing the network
 * box while waiting. On a transport error it logs the error and opens a message whose action
 * resends the same url, form and callback. Otherwise it trims and decodes the JSON reply, shows
 * the message when status is "error", and passes the "data" table to the callback.
 */
using UnityEngine;
using System.Collections;

public class MsgSend : MonoBehaviour
{

    private static MsgSend instance;

    public static MsgSend Instance
    {
        get
        {
            if (instance == null)
            {
                // Resolved lazily, so ViewGlobal.Init must have set Logic before the first send.
                instance = ViewGlobal.Logic.GetComponent<MsgSend>();
            }
            return instance;
        }
    }

    public void Send(string url, WWWForm form, CallBack callBack)
    {
        StartCoroutine(IESend(url, form, callBack));

    }

    public void Send(string url, WWWForm form)
    {
        StartCoroutine(IESend(url, form, null));

    }

    IEnumerator IESend(string url, WWWForm form, CallBack callBack)
    {
        ViewMsg.NetBoxEnable(true);
        WWW respond = new WWW(url, form);
        yield return respond;
        ViewMsg.NetBoxEnable(false);

        try
        {
            if (respond.error != null)
            {
                Debug.Log("Err:" + respond.error);
                ViewMsg.Open("同步失败！保持网络通畅哦！", () => ReConnect(url, form, callBack));
            }
            else
            {
                DataParse(respond.text.Trim(), callBack);
            }
        }
        finally
        {
            // Runs even if parsing throws, so the WWW request is released on every path.
            respond.Dispose();
        }
    }


    private void DataParse(string dataStr, CallBack callBack)
    {
        Debug.Log("respond:" + dataStr);

        Hashtable table = (Hashtable)NGUIJson.jsonDecode(dataStr);
        string status = table["status"].ToString();
        string message = table["message"].ToString();


        if (status.Equals("error"))
        {
            ViewMsg.SimpleOpen(message);
        }
        else
        {
            Hashtable respond = (Hashtable)table["data"];

            if (callBack != null)
            {
                callBack(respond);
            }
        }
    }

    void ReConnect(string url, WWWForm form, CallBack callBack)
    {
        StartCoroutine(IESend(url, form, callBack));
    }


    /// <summary>
    /// Receives the reply's "data" table; it is not called when status is "error" or when the
    /// request failed.
    /// </summary>
    public delegate void CallBack(Hashtable table);

}
