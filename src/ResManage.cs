/*
 * Loads the GirlImg prefabs and CG textures from Resources once in ResInit and returns them by
 * 1-based number.
 */
using UnityEngine;

public class ResManage
{
    
	#region 创建单例对象
    private static ResManage instance;
    public static ResManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResManage();
            }
            return instance;
        }
    }
	#endregion
    
	private ResManage()
    {
    }  
	
    private GameObject[] Picture;
    private Texture[] CG;

    public void ResInit()
    {
        Picture = Resources.LoadAll<GameObject>("GirlImg");
        CG = Resources.LoadAll<Texture>("CG");
    }
	
    /// <summary>
    /// GetPicture(1) returns the first element. A number of 0 or above the count throws, as does
    /// any call before ResInit.
    /// </summary>
    public GameObject GetPicture(int i)
    {
        return Picture[i-1];
    }
	

    public Texture GetCG(int i)
    {
        return CG[i - 1];
    }
}
