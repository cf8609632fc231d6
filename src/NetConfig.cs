using UnityEngine;

public class NetConfig
{
    // GAME_SERVER points the game at another server; the fixed address is the fallback.
    private static string HTTPSERVER { get { return System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://203.0.113.10"; } }
    /// <summary>
    /// Each read re-queries GAME_SERVER, so every endpoint follows the variable.
    /// </summary>
    public static string USRINFO { get { return HTTPSERVER + "/Login/UserInfo/"; } }
    public static string DATASAVE { get { return HTTPSERVER + "/Game/DataSave/"; } }
    /// <summary>
    /// BUYPLOT is the bare server root with no path.
    /// </summary>
    public static string BUYPLOT { get { return HTTPSERVER; } }
}
