using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours, on an object of its own.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    private static CoroutineRunner instance;

    public static Coroutine StartCoroutineRunner(IEnumerator routine)
    {
        if (instance == null)
            instance = new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>();
        return instance.StartCoroutine(routine);
    }
}
