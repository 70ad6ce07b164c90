/*
 * When an object whose name contains middleDropImage enters this trigger, destroys that object
 * and, two seconds later, raises the static onSelectThemeRandom delegate with 2 if anyone has
 * subscribed.
 */
using UnityEngine;
using System.Collections;

public class MiddleHoleCollision : MonoBehaviour {
	public delegate void SelectThemeDelegate (int theme);
	public static SelectThemeDelegate onSelectThemeRandom;

	void Start () {
	
	}
	void Update () {
	
	}
	void OnTriggerEnter2D (Collider2D collider){
		if (collider.gameObject.name.Contains("middleDropImage")) {
			Debug.LogError ("中间掉落的金币与洞的碰撞-------");
			Destroy (collider.gameObject);//销毁与洞发生碰撞的物体
            //延迟2秒去执行委托事件
			StartCoroutine (delaySendDelegate ());
		}
	}
    //延迟2秒去执行委托事件
	IEnumerator delaySendDelegate ()
	{
		yield return new WaitForSeconds (2f);
		if (onSelectThemeRandom != null) {
			onSelectThemeRandom (2);
		}
	}
}//Class_End
