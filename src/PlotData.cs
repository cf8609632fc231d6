/*
 * Loads and serves all per-plot content, held in static tables. Init runs strictly in order.
 * AssetInit records the plot id and base path and fills the background, sound and widget tables
 * from a shared bundle and a plot bundle. RoleInit creates role prefab instances under the dialog
 * role container. DataInit parses the event, choice, button and dialog JSON tables from the plot's
 * data bundle, and finally the saved progress hashtable is read. The Get methods read those
 * tables, the progress methods mark and measure visited buttons and choices, and DataClear empties
 * everything so another plot can load.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlotData : MonoBehaviour
{
    /// <summary>
    ///   基础事件表
    /// </summary>
    private static Dictionary<int, BaseObject> baseEventList = new Dictionary<int, BaseObject>();

    /// <summary>
    ///   对话表（文字列表）
    /// </summary>
    private static Dictionary<int, string> dialogList = new Dictionary<int, string>();

    /// <summary>
    ///     选择题表
    /// </summary>
    private static Dictionary<int, SelectObject> chooseList = new Dictionary<int, SelectObject>();

    /// <summary>
    ///     走向选择按钮表
    /// </summary>
    private static Dictionary<int, BtnObject> btnList = new Dictionary<int, BtnObject>();

    /// <summary>
    ///     背景图片表
    /// </summary>
    private static Dictionary<byte, Texture> bgImageList = new Dictionary<byte, Texture>();

    /// <summary>
    ///     音效列表
    /// </summary>
    private static Dictionary<byte, AudioClip> soundList = new Dictionary<byte, AudioClip>();

    /// <summary>
    ///     小部件图片表
    /// </summary>
    private static Dictionary<int, Texture> widgetList = new Dictionary<int, Texture>();

    /// <summary>
    ///    角色表
    /// </summary>
    private static Dictionary<byte, Role> roleList = new Dictionary<byte, Role>();

    /// <summary>
    /// 播放进度表
    /// </summary>
    public static Hashtable progressData;

    private static Dictionary<byte, AssetBundle> models = new Dictionary<byte,AssetBundle>();

    public static bool assetFinish = false;

    /// <summary>
    /// Logs the id and warns when it is missing, but the warning does not stop the lookup, so a
    /// missing id still throws KeyNotFoundException.
    /// </summary>
    public static SelectObject GetChoose(int id)
    {
        ViewDebug.ShowChooseID(id);
        if (!chooseList.ContainsKey(id))
        {
            ViewDebug.ShowWarn("ChooseID:不存在此ID：" + id);
        }
        return chooseList[id];
    }

    /// <summary>
    /// Unlike the image, sound and widget getters, a missing id throws here instead of returning
    /// null.
    /// </summary>
    public static BtnObject GetBtn(int id)
    {
        return btnList[id];
    }

    public static Texture GetImage(byte id)
    {
        if (!bgImageList.ContainsKey(id)) return null;
        return bgImageList[id];
    }

    /// <summary>
    /// A missing id yields a fixed placeholder message instead of throwing.
    /// </summary>
    public static string GetText(int id)
    {
        if (!dialogList.ContainsKey(id))
        {
            return "没有找到对应文字";
        }
        return dialogList[id];
    }

    /// <summary>
    /// 获取基础表元素
    /// </summary>
    /// <param name="id">id</param>
    /// <returns></returns>
    public static BaseObject GetBaseEvent(int id)
    {
        // A missing id falls back to event 0; if 0 is absent too, the indexer throws.
        if (!baseEventList.ContainsKey(id))
        {
            ViewDebug.ShowWarn("GetBaseEvent:不存在此ID：" + id);
            return baseEventList[0];
        }
        return baseEventList[id];
    }

    public static AudioClip GetSound(byte id)
    {
        if (!soundList.ContainsKey(id)) return null;
        return soundList[id];
    }

    public static Texture GetWidget(int id)
    {
        if (!widgetList.ContainsKey(id)) return null;
        return widgetList[id];
    }

    public static Role GetRole(byte id)
    {
        if (!roleList.ContainsKey(id))
        {
            Debug.Log("找不到role");
            return null;
        }
        return roleList[id];
    }


    /// <summary>
    /// Shared between the Init steps: AssetInit sets plotID and path, and RoleInit and DataInit
    /// build their bundle URLs from them, so AssetInit must finish first. assetWww is reused by
    /// each step and disposed after each load.
    /// </summary>
    static byte plotID;
    static string path;
    static AssetBundle assetPublic;
    static AssetBundle assetPrivate;
    static WWW assetWww;

    public static IEnumerator Init(byte id)
    {
        // Each step runs to completion before the next starts, and progress is read last, after
        // all tables exist.
        yield return CoroutineRunner.StartCoroutineRunner(AssetInit(id));
        yield return CoroutineRunner.StartCoroutineRunner(RoleInit());
        yield return CoroutineRunner.StartCoroutineRunner(DataInit());
        ProgressDataLoad();
    }

    static IEnumerator AssetInit(byte id)
    {
        plotID = id;
        path = DataBase.defaultPath + "/";
        // Waits one frame before starting the first request.
        yield return 0;
        NGUIDebug.Log(plotID+"-开始资源加载：" + path);
        assetWww = new WWW(path + "GameAsset/public/asset");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("公共资源加载失败：" + assetWww.error);
        }
        else
        {
            assetPublic = assetWww.assetBundle;
            // All assets are loaded before Unload(false) releases the bundle, which keeps the
            // loaded objects alive.
            UnityEngine.Object[] assets = assetPublic.LoadAllAssets();
            assetPublic.Unload(false);
            foreach (UnityEngine.Object o in assets)
            {
                // The two-letter prefix of an asset name selects its table, and Substring(3) skips
                // that prefix plus one separator character, so a name such as bg_12 becomes key
                // 12. A suffix that is not a number, or a byte key above 255, throws out of the
                // coroutine. Names with other prefixes are ignored.
                if (o.name.StartsWith("bg"))
                {
                    bgImageList.Add(byte.Parse(o.name.Substring(3)), o as Texture);
                }
                else if (o.name.StartsWith("mu"))
                {
                    soundList.Add(byte.Parse(o.name.Substring(3)), o as AudioClip);
                }
                else if (o.name.StartsWith("wi"))
                {
                    widgetList.Add(int.Parse(o.name.Substring(3)), o as Texture);
                }
            }
            NGUIDebug.Log("公共资源加载成功:");
        }
        assetWww.Dispose();
        NGUIDebug.Log("私有资源加载：" + path + "GameAsset/story_" + plotID + "/asset");
        // The plot bundle fills the same tables as the shared one, so a key present in both makes
        // Dictionary.Add throw.
        assetWww = new WWW(path + "GameAsset/story_" + plotID + "/asset");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("私有资源加载失败：" + assetWww.error);
        }
        else
        {
            assetPrivate = assetWww.assetBundle;
            UnityEngine.Object[] assets = assetPrivate.LoadAllAssets();
            assetPrivate.Unload(false);
            foreach (UnityEngine.Object o in assets)
            {
                if (o.name.StartsWith("bg"))
                {
                    bgImageList.Add(byte.Parse(o.name.Substring(3)), o as Texture);
                }
                else if (o.name.StartsWith("mu"))
                {
                    soundList.Add(byte.Parse(o.name.Substring(3)), o as AudioClip);
                }
                else if (o.name.StartsWith("wi"))
                {
                    widgetList.Add(int.Parse(o.name.Substring(3)), o as Texture);
                }
            }
            NGUIDebug.Log("私有资源加载成功");
        }
        assetWww.Dispose();
    }

    /// <summary>
    /// Reads the four tables as plain text files from the streaming assets folder for the current
    /// plotID instead of from the data bundle; Init does not call it.
    /// </summary>
    private static void TestDataInit()
    {
        string dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/BaseEvent.txt");
        ReadBaseEvent(dataStr);
        dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/ChooseList.txt");
        ReadChooseList(dataStr);
        dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/ButtonList.txt");
        ReadBtnList(dataStr);
        dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/Dialog.txt");
        ReadDialog(dataStr);
    }

    static IEnumerator DataInit()
    {
        assetWww = new WWW(path + "GameAsset/story_" + plotID + "/data");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("基础表加载失败：" + assetWww.error);
        }
        else
        {
            AssetBundle data = assetWww.assetBundle;
            // The four tables are parsed in this order from text assets named BaseEvent,
            // ChooseList, ButtonList and Dialog; a missing asset leaves text null and throws.
            TextAsset text = data.LoadAsset<TextAsset>("BaseEvent");
            ReadBaseEvent(text.text);

            text = data.LoadAsset<TextAsset>("ChooseList");
            ReadChooseList(text.text);

            text = data.LoadAsset<TextAsset>("ButtonList");
            ReadBtnList(text.text);

            text = data.LoadAsset<TextAsset>("Dialog");
            ReadDialog(text.text);

            data.Unload(false);
        }
        assetWww.Dispose();
    }

    /// <summary>
    /// Each array element is one event. A malformed element is logged and skipped, so one bad row
    /// does not stop the rest.
    /// </summary>
    private static void ReadBaseEvent(string dataStr)
	{
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
        for (int i = 0; i < dataArr.Count; i++)
        {
            try
            {
                Hashtable ht = (Hashtable)dataArr[i];
                #region mole base data initiation
                RoleObject[] roleObjects = new RoleObject[3];
                ArrayList roles = (ArrayList)ht["roles"];
                // Each event has exactly three role slots; the string null marks an empty slot and
                // leaves its entry null.
                for (int j = 0;j < 3;j ++ )
                {
                    if (!roles[j].Equals("null"))
                    {
                        // A slot splits on & into an id, a second byte, a scale and two coordinate
                        // pairs. Each pair is read by fixed position: for (0.50,0.30),
                        // Substring(1,4) gives 0.50 and Substring(6,4) gives 0.30, so each
                        // coordinate must be exactly four characters.
                        string[] roleInfo = roles[j].ToString().Split('&');
                        byte roleID = byte.Parse(roleInfo[0]);
                        float roleX = float.Parse(roleInfo[3].Substring(1, 4));
                        float roleY = float.Parse(roleInfo[3].Substring(6, 4));
                        // Coordinates are stored as fractions of the view size and are scaled to
                        // pixels here.
                        Vector3 rolePos = new Vector3(roleX * ViewGlobal.ViewWidth, roleY * ViewGlobal.ViewHeight, 0);
                        float nameX = float.Parse(roleInfo[4].Substring(1, 4));
                        float nameY = float.Parse(roleInfo[4].Substring(6, 4));
                        // Name positions near either edge are pushed a further 300 pixels outward:
                        // 0.05 becomes 0.05 times ViewWidth minus 300, and 0.95 becomes 0.95 times
                        // ViewWidth plus 300. Values from 0.1 to 0.9 are only scaled.
                        if (nameX < 0.1f)
                        {
                            nameX = nameX * ViewGlobal.ViewWidth - 300;
                        }
                        else if (nameX > 0.9f)
                        {
                            nameX = nameX * ViewGlobal.ViewWidth + 300;
                        }
                        else
                        {
                            nameX = nameX * ViewGlobal.ViewWidth;
                        }
                        Vector3 namePos = new Vector3(nameX, nameY * ViewGlobal.ViewHeight, 0);
                        // The stored scale is reduced to 70%, so 1.0 becomes 0.7.
                        float roleScale = float.Parse(roleInfo[2]) * .7f;
                        roleObjects[j] = new RoleObject(roleID, byte.Parse(roleInfo[1]), roleScale, rolePos, namePos);
                    }
                    else
                    {
                        roleObjects[j] = null;
                    }
                }
                string widget = ht["widget"].ToString();
                string effect = ht["effect"].ToString();
                int eventID = int.Parse(ht["eventID"].ToString());
                int chooseID = int.Parse(ht["chooseID"].ToString());
                int nextID = int.Parse(ht["nextID"].ToString());
                byte imageID = byte.Parse(ht["imageID"].ToString());
                byte musicID = byte.Parse(ht["musicID"].ToString());
                byte soundID = byte.Parse(ht["soundID"].ToString());
                int content = int.Parse(ht["content"].ToString());
                byte curRoleID = byte.Parse(ht["curRole"].ToString());
                string triggerID = ht["triggerID"].ToString();
                #endregion 
                // A duplicate eventID throws here and is caught, so the first row with that id is
                // kept.
                baseEventList.Add(eventID, new BaseObject(eventID, chooseID, nextID, imageID, musicID, roleObjects, widget, effect, soundID, content, curRoleID, triggerID));
            }
            catch (Exception e)
            {
                // The logged number is the element index plus two.
                Debug.LogError("JsonStr: " + e.Message + "cur id is:" + (i + 2));
            }
		}
        NGUIDebug.Log("baseEventList:" + baseEventList.Count);
	}

    private static void ReadChooseList(string dataStr)
    {
        // The whole table sits inside one try, so the first bad row stops parsing and every later
        // row is dropped, unlike in ReadBaseEvent.
        try
        {
            ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
            for (int i = 0; i < dataArr.Count; i++)
            {
                Hashtable ht = (Hashtable)dataArr[i];
                int id = int.Parse(ht["id"].ToString());
                byte bgId = byte.Parse(ht["bgId"].ToString());
                byte musicId = byte.Parse(ht["musicId"].ToString());
                // btns lists button ids separated by &, so 3&4&5 gives an array of three ids.
                string[] btnStrs = ht["btns"].ToString().Split('&');
                int[] btns = new int[btnStrs.Length];
                for (int j = 0; j < btns.Length; j++)
                {
                    btns[j] = int.Parse(btnStrs[j]);
                }
                chooseList.Add(id, new SelectObject(id, bgId, musicId, btns));
            }
            NGUIDebug.Log("chooseList:" + chooseList.Count);
        }
        catch (Exception e)
        {
            NGUIDebug.Log("ChooseListInit: " + e.Message);
        }
    }

    /// <summary>
    /// There is no exception handling here: a missing field, a bad number or a duplicate id throws
    /// out of DataInit.
    /// </summary>
    private static void ReadBtnList(string dataStr)
    {
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
        for (int i = 0; i < dataArr.Count; i++)
        {
            Hashtable ht = (Hashtable)dataArr[i];
            int id = int.Parse(ht["id"].ToString());
            int nextId = int.Parse(ht["nextId"].ToString());
            byte uiBoxId = byte.Parse(ht["uiBoxId"].ToString());
            int textId = int.Parse(ht["textId"].ToString());
            byte soundId = byte.Parse(ht["soundId"].ToString());
            int eventId = int.Parse(ht["eventId"].ToString());
            int score = int.Parse(ht["score"].ToString());
            btnList.Add(id, new BtnObject(id, nextId, uiBoxId, textId, soundId, eventId, score));
        }
        NGUIDebug.Log("BtnListInit:" + btnList.Count);
    }

    /// <summary>
    /// Dialog rows map an integer id to its text, and a duplicate id throws.
    /// </summary>
    private static void ReadDialog(string dataStr)
    {
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
        for (int i = 0; i < dataArr.Count; i++)
        {
            Hashtable ht = (Hashtable)dataArr[i];
            int id = int.Parse(ht["id"].ToString());
            string text = ht["text"].ToString();
            dialogList.Add(id, text);
        }
        NGUIDebug.Log("DialogInit:" + dialogList.Count);
    }

    public static IEnumerator RoleInit()
    {
        // Role 1 always comes from a Resources prefab rather than the plot bundle, so a bundle
        // role whose name also parses to 1 makes Add throw.
        GameObject ro = Resources.Load<GameObject>("Actor/Role_1");
        GameObject role = NGUITools.AddChild(ViewDialog.RoleContainer.gameObject, ro);
        // Every role instance is placed at world position (100,100,100) when it is created.
        role.transform.position = Vector3.one * 100;
        roleList.Add(1, role.GetComponent<Role>());

        assetWww = new WWW(path + "GameAsset/story_" + plotID + "/role");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("角色加载失败：" + assetWww.error);
        }
        else
        {
            AssetBundle bundle = assetWww.assetBundle;
            GameObject[] assets = bundle.LoadAllAssets<GameObject>();
            bundle.Unload(false);
            foreach (GameObject o in assets)
            {

                GameObject roleOb = NGUITools.AddChild(ViewDialog.RoleContainer.gameObject, o);
                roleOb.transform.position = Vector3.one * 100;
                // Substring(5) drops a five-character prefix from the prefab name, so Role_3
                // becomes key 3.
                roleList.Add(byte.Parse(o.name.Substring(5)), roleOb.GetComponent<Role>());
            }
        }
        assetWww.Dispose();
        NGUIDebug.Log("角色加载加载成功:" + roleList.Count);
    }

    /// <summary>
    /// Any failure while loading or decoding, including a missing file, starts
    /// DataBase.CopyPlotData for this plot and shows a warning; progressData keeps its previous
    /// value.
    /// </summary>
    static void ProgressDataLoad()
    {
        try
        {
            string loadStr = ES2.Load<string>(DataBase.dynamicPath + "GameAsset/story_" + plotID + "/Progress.txt");
            progressData = (Hashtable)NGUIJson.jsonDecode(loadStr);
        }
        catch (Exception)
        {
            CoroutineRunner.StartCoroutineRunner(DataBase.CopyPlotData("/GameAsset/story_" + plotID + "/"));
            ViewMsg.OpenWarn("存档文件异常,重启游戏");
        }
    }

    /// <summary>
    /// Must follow at least one Init, since assetWww is only assigned there. It destroys the role
    /// instances and empties every table so the next Init can add the same keys again.
    /// </summary>
    public static void DataClear()
    {
        assetWww.Dispose();
        foreach (Role role in roleList.Values)
        {
            Destroy(role.gameObject);
        }
        roleList.Clear();
        bgImageList.Clear();
        soundList.Clear();
        widgetList.Clear();
        baseEventList.Clear();
        chooseList.Clear();
        btnList.Clear();
        dialogList.Clear();
        // Frees assets that are no longer referenced once the tables are cleared.
        Resources.UnloadUnusedAssets();
    }

    /// 
    /// 下为存储相关方法
    /// 
    /// <summary>
    /// 标记曾经到过某走向的按钮
    /// </summary>
    /// <param name="id">img btnid</param>
    public static void SetBtnProgress(int id)
    {
        // Requires progressData to be loaded with a btn hashtable. Keys are the id as a string,
        // and the value 1 marks the button as reached.
        Hashtable ht = (Hashtable)progressData["btn"];
        ht[id.ToString()] = 1;
    }

    /// <summary>
    /// 标记某个选择
    /// </summary>
    /// <param name="id"></param>
    public static void SetChooseProgress(int id)
    {
        Hashtable ht = (Hashtable)progressData["choose"];
        ht[id.ToString()] = 1;
    }

    /// <summary>
    /// The id must already be in the choose table, or the null entry throws; only the value 1
    /// counts as available.
    /// </summary>
    public static bool ChooseVailable(int id)
    {
        Hashtable ht = (Hashtable)progressData["choose"];
        byte progress = byte.Parse(ht[id.ToString()].ToString());
        if (progress == 1) return true;
        return false;
    }

    /// <summary>
    /// Returns the percentage of btn entries equal to 1, plus one point per failure of the current
    /// plot, capped at 100. For example, with 3 of 10 entries marked and 5 failures, 0.3 + 0.05 =
    /// 0.35, which returns 35.
    /// </summary>
    public static int GetProgress()
    {
        int count = 0;
        Hashtable ht = (Hashtable)progressData["btn"];
        foreach (DictionaryEntry entry in ht)
        {
            // Values are compared by their string form, so an int 1 and a string "1" both count.
            if (entry.Value.ToString().Equals("1")) count += 1;
        }
        float result = (float)count / ht.Count;
        result += PlotManage.PlotFailCount() / 100f;
        result = Mathf.Min(result, 1);
        return Mathf.FloorToInt(result * 100f);
    }

    /// <summary>
    /// Writes progressData back as JSON to the same path that ProgressDataLoad reads.
    /// </summary>
    public static void ProgressSave()
    {
        string progress = NGUIJson.jsonEncode(progressData);
        ES2.Save(progress, DataBase.dynamicPath + "GameAsset/story_" + plotID + "/Progress.txt");
    }
}
