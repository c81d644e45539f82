/*
 * Moves an arrow volley along its local negative x axis at 1600 units per second until its y
 * reaches clickPos. It then enables its trigger collider and destroys itself 0.2 seconds later, or
 * at once when it touches a Monster.
 */
using UnityEngine;

public class HailOfArrowsController : MonoBehaviour 
{
	public int damage = 20;

	public bool mobility;

	public float clickPos;

	private float speed = 1600;

	private BoxCollider col;

	public bool isHit;

	void Start () 
	{
		col = GetComponent<BoxCollider>();
		col.enabled = false;
	}

	void Update () 
	{
		if(mobility)
		{
			transform.Translate(-Vector3.right * speed * Time.deltaTime);
			if(transform.position.y <= clickPos)
			{
				col.enabled = true;
				mobility = false;
				Destroy(this.gameObject, 0.2f);
			}
		}

		if(!mobility)
		{
			transform.Translate(Vector3.down * 0 * Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag.Equals("Monster"))
		{
			Destroy(this.gameObject);
		}
	}
}
