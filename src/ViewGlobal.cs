/*
 * Holds shared scene references found by tag. Init must run before any view or MsgSend uses UIRoot
 * or Logic, and it then initialises ViewMsg.
 */
using UnityEngine;

public class ViewGlobal
{

    public static Camera UICamera;
    public static GameObject UIRoot;



    public static GameObject Logic;

    public static int ViewWidth = 480;
    public static int ViewHeight = 320;

    public static void Init()
    {
        UIRoot = GameObject.FindWithTag("UIRoot");

        Logic = GameObject.FindWithTag("Logic");

        UICamera = UIRoot.transform.Find("Camera").GetComponent<Camera>();

        ViewMsg.Init();
    }

}
