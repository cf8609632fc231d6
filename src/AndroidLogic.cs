/*
 * Bridges the game to the Android host activity for login and payment. Login takes one of three
 * paths: a forced server login with UserID, a server fast login on the GENERAL channel, or an SDK
 * login through the Java activity. The SDK success callback stores the returned ID and then
 * fast-logs in. Purchases look up a Product by numeric key in a table filled in Start, encode
 * player and product fields as JSON, and pass that to the activity's Pay method. PaySuccess then
 * refills chickens and refreshes through another fast login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AndroidLogic : MonoBehaviour
{
    private static AndroidLogic instance;
    /// <summary>
    /// Finds the component on the object tagged Android on first use and caches it; if no object
    /// has that tag, the GetComponent call throws.
    /// </summary>
    public static AndroidLogic Instance
    {
        get 
        {
            if (instance == null)
                instance = GameObject.FindWithTag("Android").GetComponent<AndroidLogic>();
            return instance;
        }
    }

    public bool ForceLogin = false;

    private AndroidLogic() { }

    /// <summary>
    /// Filled only in Start, so GetPayBody and every purchase method throw KeyNotFoundException if
    /// called before Start or with a key not listed there.
    /// </summary>
    private Dictionary<int, Product> ProductDic = new Dictionary<int, Product>();
    /// <summary>
    /// 放考拉返回userID
    /// </summary>
    public string UserID = string.Empty;

    private void Start()
    {
        ProductDic.Add(1001, new Product("1001", "YOUR_PAY_CODE", "巨蟹座篇", "600"));
        ProductDic.Add(1002, new Product("1002", "YOUR_PAY_CODE", "天秤座篇", "600"));
        ProductDic.Add(1003, new Product("1003", "YOUR_PAY_CODE", "天蝎座篇", "600"));
        ProductDic.Add(1004, new Product("1004", "YOUR_PAY_CODE", "白羊座篇", "600"));
        ProductDic.Add(1005, new Product("1005", "YOUR_PAY_CODE", "双子座篇", "600"));
        ProductDic.Add(1006, new Product("1006", "YOUR_PAY_CODE", "水瓶座篇", "600"));
        ProductDic.Add(1007, new Product("1007", "YOUR_PAY_CODE", "双鱼座篇", "600"));
        ProductDic.Add(1008, new Product("1008", "YOUR_PAY_CODE", "狮子座篇", "600"));
        ProductDic.Add(1009, new Product("1009", "YOUR_PAY_CODE", "射手座篇", "600"));
        ProductDic.Add(1010, new Product("1010", "YOUR_PAY_CODE", "摩羯座篇", "600"));
        ProductDic.Add(1011, new Product("1011", "YOUR_PAY_CODE", "处女座篇", "600"));
        ProductDic.Add(1100, new Product("1100", "YOUR_PAY_CODE", "解锁所有剧情", "3800"));
        ProductDic.Add(1200, new Product("1200", "YOUR_PAY_CODE", "鸡腿无限", "1800"));
        ProductDic.Add(1300, new Product("1300", "YOUR_PAY_CODE", "鸡腿", "300"));
    }

    /// <summary>
    /// ForceLogin takes priority over the channel check, and only channels other than GENERAL go
    /// through the SDK.
    /// </summary>
    public void Login()
    {
        if (ForceLogin)
        {
            HTTPSend.ForceLogin(MainControl.LoginSuccess, UserID);
        }
        else
        {
            if (Channel.CurChannel == Channel.ChannelCode.GENERAL)
            {
                HTTPSend.FastLogin(MainControl.LoginSuccess);
            }
            else
            {
                SdkLogin();
            }
        }
    }

    void SdkLogin()
    {
        Debug.Log("SdkLogin");
        string email = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Login", email);
    }
    /// <summary>
    /// SDK登录成功回调
    /// </summary>
    /// <param name="msg"></param>
    public void SDKLoginSuccess(string msg)
    {
        ViewMsg.ShowTip(Vector3.zero, msg);
        PlayerInfo.SetID(msg);
        HTTPSend.FastLogin(MainControl.LoginSuccess);
    }

    /// <summary>
    /// Builds the JSON body that the activity's Pay receives: the player ID and device ID from
    /// PlayerInfo, plus the product's id, name and price strings.
    /// </summary>
    string GetPayBody(int id)
    {
        Product product = ProductDic[id];
        Hashtable ht = new Hashtable();
        ht["id"] = PlayerInfo.ID;
        ht["deviceID"] = PlayerInfo.DeviceID;
        ht["productID"] = product.id;
        ht["productName"] = product.name;
        ht["productPrice"] = product.price;
        return NGUIJson.jsonEncode(ht);
    }

    public void BuyChicken()
    {
        Pay(GetPayBody(1300));
    }

    public void PlotAllUnlock()
    {
        Pay(GetPayBody(1100));
    }

    public void BuyChickenMax()
    {
        Pay(GetPayBody(1200));
    }

    /// <summary>
    /// Maps a zero-based plot index to its product key: id 0 gives 1001 and id 10 gives 1011.
    /// </summary>
    public void UnLockPlot(int id)
    {
        string body = GetPayBody(1000 + id + 1);
        Pay(body);
    }
    void Pay(string body)
    {
        NGUIDebug.Log("body:" + body);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Pay", body);
    }


    /// <summary>
    /// ChickenFull runs for every successful payment whatever the product, and str is not read.
    /// </summary>
    public void PaySuccess(string str)
    {
        PlayerInfo.ChickenFull();
        HTTPSend.FastLogin(MainControl.Refresh);
    }

    public void DebugTip(string str)
    {
        ViewMsg.ShowTip(Vector3.zero, str);
    }
}
