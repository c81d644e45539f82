/*
 * Flies an arrow at monsters and applies its upgraded damage to the first one it touches, then
 * destroys the arrow. It also destroys the arrow once it leaves past the screen's right or top
 * edge, or after three seconds.
 */
using UnityEngine;

public class CastleArrowController : MonoBehaviour {
    public int damage= 12;

    Vector3 screenPos;
    float speed = 1700f;
    bool deleting;
    bool isHit;
    BoxCollider boxCol;

	// Use this for initialization
	void Start () {
        // The upgrade value replaces the inspector default of 12.
        damage = UpgradeController.GetTowerDamage();
        Destroy(this.gameObject, 3f);
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.left * speed * Time.deltaTime);
        screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
        // Compared against the world position of the screen's top-right corner.
        if(transform.position.x >= screenPos.x || transform.position.y >= screenPos.y)
        {
            if(!deleting)
            {
                Destroy(gameObject);
                deleting = true;
            }
        }
	}

    void OnTriggerEnter(Collider col)
    {
        // isHit guards against a second trigger in the same frame, because Destroy only takes
        // effect at the end of the frame.
        if (col.tag == "Monster" && !isHit)
        {
            isHit = true;
            gameObject.collider.enabled = false;
            col.GetComponent<BaseMonster>().DecreaseHealthBar(damage);
            Destroy(this.gameObject);
        }
    }
}
