/*
 * Two static overloads take an effect id, a position and, in one, a transform.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour
{
    public static void EffectPlay(byte id,Vector3 pos)
    {
      
    }

    public static void EffectPlay(byte id,Vector3 pos,Transform tra)
    {
       
    }
}
