/*
 * Destroys this coin when a collider tagged "role" hits it, after first ignoring objects whose
 * names match the foot or bottom-wall markers, and raises the shared static GameView collision
 * flag.
 */
using UnityEngine;
using DragonBones;

public class CoinsCollision : MonoBehaviour
{

    //龙骨组件
    public UnityArmatureComponent armature;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.name.Contains("foot_2Bottom") || collision.gameObject.name.Contains("foot_21Bottom"))
        {
            return;
        }
		else if(collision.gameObject.name.Contains("bottomWall"))
		{
			return;
		}

        if (collision.collider.tag == "role")
        {
            Debug.LogError("虫子与金币发生了碰撞-------");

			// Because the flag is static, it stays set after this coin is destroyed.
			GameView.isCollsion = true;
            Destroy(gameObject);
        }
    }


}
