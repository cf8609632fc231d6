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
                instance = ViewGlobal.Logic.GetComponent<MsgSend>();
            }
            return instance;
        }
    }

    private CallBack curCallBack;
    private WWWForm curForm;
    private string curUrl;
    public void Send(string url, WWWForm form, CallBack callBack)
    {
        curCallBack = callBack;
        curForm = form;
        curUrl = url;

        StartCoroutine(IESend());

    }

    public void Send(string url, WWWForm form)
    {
        curCallBack = null;
        curForm = form;
        curUrl = url;

        StartCoroutine(IESend());

    }

    IEnumerator IESend()
    {
        ViewMsg.NetBoxEnable(true);
        WWW respond = new WWW(curUrl, curForm);
        yield return respond;
        ViewMsg.NetBoxEnable(false);

        if (respond.error != null)
        {
            Debug.Log("Err:" + respond.error);
            ViewMsg.Open("同步失败！保持网络通畅哦！", ReConnect);
        }
        else
        {
            DataParse(respond.text.Trim());
        }

        respond.Dispose();
    }


    private void DataParse(string dataStr)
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

            if (curCallBack != null)
            {
                curCallBack(respond);
            }
        }
    }

    void ReConnect()
    {
        StartCoroutine(IESend());
    }


    public delegate void CallBack(Hashtable table);

}
