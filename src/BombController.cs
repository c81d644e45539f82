/*
 * Moves a pooled bomb in a straight line from a launch point to a target. On the way it swells and
 * then shrinks back, and it explodes when it arrives. ActivateBomb must run first: it sets the
 * path, timing and scale targets and turns on move, and Update does nothing until then. On
 * arrival, Explosion shows the blast and enables the hit collider. The DeactivateBomb coroutine
 * then hides it all and returns the bomb to InputManager.instance.bombList.
 */
using UnityEngine;
using System.Collections;

public class BombController : MonoBehaviour {
    public GameObject explosionPrefab;
    public tk2dSpriteAnimator explosionAnim;
    public SphereCollider sphereCollider;
    public Vector3 target;

    Transform myTransform;
    bool startExplosion;
    float speed =1400f; // bomb's speed
	float startTime;
	float journeyLength;
	Vector3 startPos;
    Vector3 scale;
	Vector3 newScale;
	/// <summary>
	/// SmoothDamp velocity carried from frame to frame; ActivateBomb does not reset it.
	/// </summary>
	Vector3 vel = Vector3.one;
	float scaleTime;

    bool bombStatus;

    bool move;

	// Use this for initialization
	void Awake () {
        myTransform = gameObject.transform; // assigned game Object's transform to local variable
	}

	// Update is called once per frame
	void Update () {
		if(!move)
			return;

		float distCovered = (Time.time - startTime) * speed;
		// Elapsed time times speed, divided by path length. Lerp clamps fractions above 1, so the
		// bomb stops exactly on target; at 1400 units/s a 700-unit path takes 0.5 s.
		float fractionOfJourney = distCovered / journeyLength;
		transform.position = Vector3.Lerp (startPos, target, fractionOfJourney);

        // Grows toward 100x100 until BombStat fires, then shrinks back to the scale captured at
        // activation; with scaleTime 0.5 s the smoothing time is 0.125 s.
        if(!bombStatus)
            transform.localScale = Vector3.SmoothDamp(transform.localScale, newScale, ref vel, scaleTime / 4f);
        else
            transform.localScale = Vector3.SmoothDamp(transform.localScale, scale, ref vel, scaleTime / 4f);

        
        // IsInvoking keeps at most one BombStat call pending while the scale stays above 80.
        if(transform.localScale.x >= 80 && !bombStatus && !IsInvoking("BombStat"))
        {
            Invoke("BombStat", scaleTime / 4f);
        }

        if(Mathf.Abs(transform.position.x - target.x) <= 0.01f)
        {
            if(Mathf.Abs(transform.position.y - target.y) <= 0.01f)
            {
                // startExplosion stops the arrival test from exploding again while the bomb sits
                // on the target.
                if(!startExplosion)
                {
                    startExplosion = true;
                    Explosion();
                }
            }
        }


	}

    void BombStat()
    {
        bombStatus = true;
    }
	
    void Explosion() //activate explosion effect and run Corutine
    {
        gameObject.renderer.enabled = false;
        sphereCollider.enabled = true;
        explosionPrefab.SetActive(true);
        explosionAnim.Play();

        StartCoroutine(DeactivateBomb()); // start wait for explosion ends
    }

    //Deactivate bomb after explosion
    public IEnumerator DeactivateBomb()
    {
        // The collider stays on for 0.2 s, then another 0.25 s passes for the animation before the
        // bomb goes back to the pool.
        yield return new WaitForSeconds(0.2f); //Wait for explosion's collider
        sphereCollider.enabled = false; // deactivate collider
        move = false;
        InputManager.instance.bombShadow.transform.position = new Vector3(1000, 1000, 1000);
        yield return new WaitForSeconds(0.25f); //explosion's length is 11frames / 45fps
        explosionAnim.Stop();
        explosionPrefab.SetActive(false);
        startExplosion = false;
        InputManager.instance.bombList.Add(this);
        this.transform.position = new Vector3(1000, 1000, 1000);
    }

    public void ActivateBomb(Vector3 t, Vector3 pos, Quaternion rot)
    {
        // activate bombs scale, position, rotation
		gameObject.renderer.enabled = true;
        bombStatus = false;
        myTransform.position = pos;
        myTransform.rotation = rot;
        target = t;

        // setting collider radius of bomb
        startPos = myTransform.position;
        // Kept off in flight so that only the explosion hits monsters.
        sphereCollider.enabled = false;
		// Radius grows by 0.01 per catapult special level, so level 50 gives 1.5.
		sphereCollider.radius = 1 + 0.01f * UpgradeController.GetCatapultSpecial();

		startTime = Time.time;
		journeyLength = Vector3.Distance(startPos, target);
        scale = transform.localScale;
        newScale = new Vector3(100, 100, 0);
		scaleTime = journeyLength / speed;
        
        move = true;

       }
    }
