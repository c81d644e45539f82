/*
 * Moves a tower spell projectile in a straight line from where it spawns to target at 1200 units
 * per second while spinning it around z, then explodes it on arrival. Start loads the damage from
 * UpgradeController and keeps the collider off during flight. Explosion turns the collider on,
 * fades the sprite and removes the object after one second.
 */
using UnityEngine;

public class TowerSpellController : MonoBehaviour 
{
	public int damage = 40;
	float speed = 1200f;
	float z = 720f;

	public Vector3 target;
	float startTime;
	float journeyLength;
	Vector3 startPos;
	SphereCollider sphereCollider;
	tk2dSpriteAnimator animScript;
	bool startExplosion;

	float distCovered;
	float fracJourney;

	void Start()
	{
		LoadProperties();
		startPos = this.transform.position;
		sphereCollider = this.gameObject.GetComponent<SphereCollider>();
		sphereCollider.enabled = false;
		animScript = this.gameObject.GetComponent<tk2dSpriteAnimator>();
		startTime = Time.time;
		journeyLength = Vector3.Distance(startPos, target);
		animScript.Play("Movement");
	}

	void Update()
	{
		// Vector3.Lerp clamps the fraction at 1, so the projectile stops exactly on target. For
		// example, a 600-unit journey finishes after 0.5 s.
		distCovered = (Time.time - startTime) * speed;
		fracJourney = distCovered / journeyLength;
		this.transform.position = Vector3.Lerp(startPos, target, fracJourney);

		z -= 10 * fracJourney; 
		this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
		if(Mathf.Abs(this.transform.position.x - target.x) <= 0.01f)
		{
			if(Mathf.Abs(this.transform.position.y - target.y) <= 0.01f)
			{
				// The position stays on target for the remaining second, so this flag makes
				// Explosion run only once.
				if(!startExplosion)
				{
					startExplosion = true;
					Explosion();
				}
			}
		}
	}

	void Explosion()
	{
		sphereCollider.enabled = true;
		animScript.Play("Dissapear");
		TweenAlpha.Begin(this.gameObject, 1.0f, 0);
		GameManager.instance.PlaySpellTowerSFX();
		Destroy(this.gameObject, 1f);
	}

	public void LoadProperties()
	{
		damage = UpgradeController.GetSpellTowerDamage();
	}
}
