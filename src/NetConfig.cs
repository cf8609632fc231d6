using UnityEngine;

public class NetConfig
{
    private const string HTTPSERVER = "http://203.0.113.10";
    public const string USRINFO = HTTPSERVER + "/Login/UserInfo/";
    public const string DATASAVE = HTTPSERVER + "/Game/DataSave/";
    public const string BUYPLOT = HTTPSERVER;
}
