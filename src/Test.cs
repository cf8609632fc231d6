/*
 * Test behaviour: pressing C triggers HTTPSend.FastLogin with a callback that only logs, InsetItem
 * appends a copy of Item under Parent and scrolls the clipped panel by its height, and ReadFile
 * exports every eventId from the ButtonList resource to a text file.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour
{

    public GameObject Item;
    public GameObject Parent;
    public UIPanel panel;

    MainControl ss;

    public UISprite Fade;

    int startPosY = 35;
    int curPosY = 35;
    int offest = 0;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            HTTPSend.FastLogin(Result);
        }
    }

    void Result(Hashtable table)
    {
        Debug.Log("haha");
    }

    void InsetItem()
    {
        GameObject obj = NGUITools.AddChild(Parent, Item);

        int sp = Item.GetComponent<UISprite>().height;
        obj.transform.localPosition = new Vector3(0, curPosY + sp);
        obj.SetActive(true);

        // The panel moves down by offest while the clip offset rises by the same amount, keeping
        // the view on the content; e.g. with height 40, the second call puts the panel at y -280
        // with clip offset 40.
        panel.transform.localPosition = new Vector3(0, -240 - offest);
        panel.clipOffset = new Vector2(0, offest);
        offest += sp;
        curPosY += sp;
    }


    void ReadFile()
    {
        TextAsset file=  Resources.Load<TextAsset>("ButtonList");

        // Expects the resource to be a JSON array of objects, each with an eventId field.
        ArrayList list = (ArrayList)NGUIJson.jsonDecode(file.text);
        string[] str = new string[list.Count];

        for(int i=0;i<list.Count;i++)
        {
            Hashtable table = (Hashtable)list[i];
            string valueStr = table["eventId"].ToString();
            str[i] = valueStr;

        }
        // Writes one eventId per line to tmp.txt under DataBase.dynamicPath.
        System.IO.File.WriteAllLines(DataBase.dynamicPath + "tmp.txt", str);

        Debug.Log("exprot ok");

    }
}
