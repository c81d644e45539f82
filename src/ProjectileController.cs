/*
 * Enemy shot that flies left at 800 units per second; on reaching the castle it damages it once
 * and removes itself when its explosion clip ends.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
	public int damage;
	Transform myTransform;
	public tk2dAnimatedSprite animScript;
	float speed = 800;
	
	bool explosion;
	
	void Start ()
	{
		myTransform = this.gameObject.transform;
		animScript = this.gameObject.GetComponent<tk2dAnimatedSprite>();
		animScript.Play("Move");
	}
	
	void Update ()
	{
		myTransform.Translate(Vector3.left * speed * Time.deltaTime);
		
		if(GameManager.instance.Distance(myTransform.position.x) <= 0 && !explosion)
		{
			explosion = true;
			animScript.Play("Explosion");
			
			GameManager.instance.DecreaseCastleHealth(damage);
			
			animScript.animationCompleteDelegate = AttackCastle;
			speed = 0;
		}
	}
	
	void AttackCastle (tk2dAnimatedSprite anim, int id)
	{
		Destroy(this.gameObject);
	}
}
