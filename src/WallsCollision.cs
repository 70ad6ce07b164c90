/*
 * Raises the static onSelectThemeFootFrame delegate with 2 whenever an object whose name contains
 * bottomWall enters this trigger and a subscriber exists.
 */
using UnityEngine;

public class WallsCollision : MonoBehaviour {
	GameObject fooFrameImage;
	SpriteAnimation spriAnimaton;

    //委托
    public delegate void SelectThemeDelegate(int theme);
    public  static SelectThemeDelegate onSelectThemeFootFrame;

    // Use this for initialization
    void Start () {
	}
	void Update () {
	}
	void OnTriggerEnter2D (Collider2D collider){
		if (collider.gameObject.name.Contains("bottomWall")) {
            if (onSelectThemeFootFrame != null)
            {
                onSelectThemeFootFrame(2);
            }
		}
	}
}
