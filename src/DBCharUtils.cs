/*
 * Creates a display-only copy of a DragonBones character prefab: physics is switched off, the
 * stand loop plays unflipped, and the copy is parented under the given object.
 */
using UnityEngine;
using Random = UnityEngine.Random;

using System;
using DragonBones;

public class DBCharUtils : MonoBehaviour {

    /// <summary>
    /// themeIndex selects the entry, so 0 loads mice and 8 loads spider; an index outside 0 to 8
    /// throws IndexOutOfRangeException.
    /// </summary>
    static string[] mPrefabsPathArray = new string[]{ "mice", "bee", "frog", "dragonfly", "caterpillar", "earthworm", "hedgehog", "snail", "spider" };
	
	
	public static GameObject AddDBChar(int themeIndex, GameObject parentObj, bool active = true, int scale = 100, Vector3 pos = new Vector3()){
        string path = AppConst.DBCharResPath + mPrefabsPathArray[themeIndex];
		GameObject charObj = GameObject.Instantiate(PrefabManager.Load(path));
		charObj.GetComponent<BoxCollider2D>().enabled = false;
		charObj.GetComponent<Rigidbody2D>().simulated = false;
		charObj.transform.localScale = new Vector3(scale, scale, 0);
		charObj.transform.localPosition = pos;
		
		UnityArmatureComponent armatureComponent = charObj.GetComponent<UnityArmatureComponent>();
		armatureComponent.armature.animation.Play("stand", -1);
		armatureComponent.armature.flipX = false;
		charObj.SetActive(active);
		
		// Passing false keeps the scale and position set above as local values under the parent.
		charObj.transform.SetParent(parentObj.transform, false);
		return charObj;
	}
}
