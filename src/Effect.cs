/*
 * Caches every effect prefab under Resources "Effect" by prefab name, then spawns copies by that
 * name; Init must run once before Play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Effect
{
	private static Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

	public static void Init()
	{
		GameObject[] prefabs = Resources.LoadAll<GameObject>("Effect");
		for (int i = 0; i < prefabs.Length; i++)
		{
			// Add throws on a repeated name, so two prefabs with the same name, or a second Init
			// call, will fail.
			effectDic.Add(prefabs[i].name, prefabs[i]);
		}
	}

	public static void Play(string name, Vector3 pos)
	{
		GameObject prefab = effectDic[name];
		// Spawns with the prefab's own rotation; the new instance is neither kept nor destroyed
		// here.
		UnityEngine.Object.Instantiate(prefab, pos, prefab.transform.rotation);
	}
}
