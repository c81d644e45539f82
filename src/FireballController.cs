/*
 * Moves a pooled fireball to the right in local space at 800 units per second while move is set.
 * Once it passes the screen's top or right edge, or goes below x -3000, it is parked and returned
 * to InputManager.instance.fireballList. This class never sets move to true.
 */
using UnityEngine;

public class FireballController : MonoBehaviour {
    public GameObject direction;

    private Vector3 screenPos;
    private float speed = 800f;

    public bool move;

    public tk2dSpriteAnimator animScript;

    private bool isDeleting;

    // Use this for initialization
    void Start ()
    {
        direction.SetActive(false);
        animScript = GetComponent<tk2dSpriteAnimator>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (move)
        {
            transform.Translate(Vector3.right * speed * Time.deltaTime);
            screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

            Debug.Log(transform.localPosition);

            // isDeleting makes sure the fireball is returned to the pool only once for each trip.
            if (transform.localPosition.x >= screenPos.x || transform.localPosition.y >= screenPos.y || transform.localPosition.x < -3000)
            {
                if (!isDeleting)
                {
                    isDeleting = true;
                    DeactivateFireball();
                }
            }
        }
	}

    public void ActivateFireball()
    {
        direction.SetActive(false);
        // Adds a new trigger BoxCollider of 120 units per side to the object.
        AddBoxCollider();       
    }

    public void AddBoxCollider()
    {
        BoxCollider boxCol = gameObject.AddComponent<BoxCollider>();
        boxCol.size = new Vector3(120, 120, 120) ;
        boxCol.isTrigger = true;
    }

    private void DeactivateFireball()
    {
        move = false;
        transform.position = new Vector3(1000, 1000, 1000);
        // Parked off-screen first, and only then handed back to the pool for reuse.
        InputManager.instance.fireballList.Add(this);
        isDeleting = false;
        animScript.Stop();
    }
}
