/*
 * Click turns canClick off and, through CoroutineRunner, back on after blockTime (0.3 s), so code
 * that checks the flag ignores clicks in between.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 点击间隔：一次点击后短时间内不再响应
/// </summary>
public class ClickControl
{
    public static bool canClick = true;

    private static float blockTime = 0.3f;

    public static void Click()
    {
        canClick = false;
        CoroutineRunner.StartCoroutineRunner(Unblock());
    }

    static IEnumerator Unblock()
    {
        yield return new WaitForSeconds(blockTime);
        canClick = true;
    }
}
