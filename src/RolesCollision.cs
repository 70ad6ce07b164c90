/*
 * Handles the role's physics contacts. Touching a bottom foot collider opens the revive or
 * settlement popup. Reaching the hole top while GameView.isCollsion is set plays the stand
 * animation and sets GameView.isHoleTri; on the first such contact only, it also raises
 * onSelectTheme with 1.
 */
using UnityEngine;
using DragonBones;
public class RolesCollision : MonoBehaviour {

	public UnityArmatureComponent roleArmature;

	private int collisionCount;

	//委托
	public delegate void SelectThemeDelegate(int theme);
	public  static SelectThemeDelegate onSelectTheme;
	private int roleCoinsHoleCollsionCount;
	void Start () {
		collisionCount = 0;
		roleCoinsHoleCollsionCount = 0;
	}
	void Update () {
	}
		
	private void OnCollisionEnter2D(Collision2D collision){
		collisionCount++;
		//检测与脚部掉落碰撞次数(如果虫子的脚已经碰到了底部，那么表示死亡)
		if ( collision.collider.tag == "foot_2Bottom" || collision.collider.tag == "foot_21Bottom" ) {
			PlayerPrefs.SetInt ("onlyFootCollisionCount", 1);
			int onlyFootCollisionCount = PlayerPrefs.GetInt ("onlyFootCollisionCount");
			if (onlyFootCollisionCount == 1) {
				
				// The popup opens only while the game view is current; when a revive ad is
				// available, the revive popup is offered first.
				if (MainCanvas.Main.CurrentView is GameView) {
					if (GameData.HasReviveAD)
						MainCanvas.Main.OpenPopupView (View<ADReviveView>.Info);
					else
						MainCanvas.Main.OpenPopupView (View<SettlementView>.Info);
				}
			}
		}

	}
	
		void OnTriggerEnter2D (Collider2D collider)
	{
        //当角色开始飞向洞的时候
		if (collider.gameObject.name.Contains("holeTop") && GameView.isCollsion) {
			Debug.LogError ("虫子叼着金币与洞口发生了碰撞-------");
			roleCoinsHoleCollsionCount++;
			Debug.LogError ("叼着金币与洞口发生了碰撞次数:" + roleCoinsHoleCollsionCount);
             //获取角色的Armature组件
			roleArmature = gameObject.GetComponent<UnityArmatureComponent>();
			roleArmature.animation.Play("stand", -1);
			GameView.isHoleTri = true;
			// The counter belongs to each instance and is reset in Start, so re-entering the
			// trigger later still replays the animation but does not raise the delegate again.
			if (roleCoinsHoleCollsionCount == 1) {
				if (onSelectTheme != null) {
					onSelectTheme (1);
				}
               
			}
		}
	}
}//Class_End
