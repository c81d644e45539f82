/*
 * Turns the first touch into weapon fire or special-power control. Start picks one of three
 * weapons from the player's selection, loads its rate and damage, and shows only that weapon.
 * While no special power is active, a held touch is stored in world space as touchPos. A short
 * coroutine then fires once the weapon's timer exceeds rate, taking a pooled projectile from the
 * front of its list or instantiating a new one. While specialPower is set, dragging places a
 * fireball, warrior or indicator, and releasing the touch launches that power and clears the
 * flags. MouseAngle reads touchPos, so aiming in LateUpdate always uses the last stored touch.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton reference assigned in Awake, so the most recently awakened InputManager is the
        /// one reached through it.
        /// </summary>
        public static InputManager instance;

        public Transform panel;
        /// <summary>
        /// World-space point of the latest touch, with z forced per use: 10 for the crossbow, 185
        /// for the catapult and tower, 5 while rotating the fireball. MouseAngle, MouseAngle2,
        /// CreateBomb and CreateSpell all read it.
        /// </summary>
        public Vector3 touchPos;
        public GameObject arrowPrefab;
        public GameObject bombPrefab;
        public GameObject spellPrefab;

        public GameObject lightningPrefab;
        public GameObject monsterLightning;

        /// <summary>
        /// Fireball currently being placed or aimed. CreateFireball sets it, and Update moves and
        /// rotates it while fireballMove or fireballRotate is true.
        /// </summary>
        FireballController fireballGO;

        public Transform crossbowPos;
        public Transform catapult;
        public Transform spellTower;

        public GameObject bombShadow;


        /// <summary>
        /// When true, touches drive a special power instead of firing. Each power branch clears it
        /// when the touch ends; the fireball clears it only on its second release.
        /// </summary>
        public bool specialPower;
        public bool fireballMove;
        public bool fireballRotate;
        public bool warrior;
        public bool hailOfArrow;
        public bool lightning;


        /// <summary>
        /// Projectile pools: the Create methods take from index 0 and instantiate a fresh object
        /// when the list is empty. Nothing in this class adds back to these three lists.
        /// </summary>
        public List<ArrowController> arrowList = new List<ArrowController>();
        public List<BombController> bombList = new List<BombController>();
        public List<FireballController> fireballList = new List<FireballController>();

        /// <summary>
        /// StartParticle appends the ParticleSystem of every lightning bolt it spawns.
        /// </summary>
        public List<ParticleSystem> lightnings = new List<ParticleSystem>();


        /// <summary>
        /// Minimum seconds between shots for the active weapon, compared against that weapon's
        /// create time.
        /// </summary>
        public float rate;
        public int damage;
        public int fireballDamage;
        public int HoADamage;
        /// <summary>
        /// Time of each weapon's last shot. Start sets the active one to Time.time, so the first
        /// shot waits a full rate after start.
        /// </summary>
        float arrowCreateTime;
        float bombCreateTime;
        float spellCreateTime;

        public Ray ray;


        public RaycastHit hit;

        /// <summary>
        /// Spawn point under the finger while placing the warrior. It is compared by reference to
        /// detect a change of line, and it is also the object whose Indicator child blinks.
        /// </summary>
        GameObject lineGO;
        /// <summary>
        /// Start of a hail-of-arrows volley; CreateHailOfArrow keeps spawning arrows until one
        /// second after this.
        /// </summary>
        float arrowStartTime;

        /// <summary>
        /// World position where a hail or lightning touch was released; both effects centre on it.
        /// </summary>
        Vector3 lastFingerPos;

        /// <summary>
        /// 0 crossbow, 1 catapult, 2 tower. It is chosen in Start and selects both the fire branch
        /// in Update and the aiming in LateUpdate.
        /// </summary>
        int weaponType;

        bool touchDown;
        bool touchUp;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Maps the selected weapon to weaponType and loads its rate and damage from
        /// UpgradeController. It activates only that weapon's transform and moves it along x
        /// relative to the castle mesh's bounds centre: the crossbow sits at the centre, the
        /// catapult and tower 40 units left. Any unrecognised selection falls back to the crossbow
        /// setup.
        /// </summary>
        void Start()
        {
            switch (PlayerProperties.selectedWeapon)
            {
                case (int) PlayerProperties.Weapons.Crossbow:
                    weaponType = 0;

                    rate = UpgradeController.GetCrossbowRate();
                    damage = UpgradeController.GetCrossbowDamage();

                    arrowCreateTime = Time.time;

                    catapult.gameObject.SetActive(false);
                    crossbowPos.gameObject.SetActive(true);
                    spellTower.gameObject.SetActive(false);

                    crossbowPos.position = new Vector3(GameManager.instance.castleGO.GetComponent<MeshFilter>().renderer.bounds.center.x, crossbowPos.position.y,
                        crossbowPos.position.z);
                    break;
                case (int) PlayerProperties.Weapons.Catapult:
                    weaponType = 1;

                    rate = UpgradeController.GetCatapultRate();
                    damage = UpgradeController.GetCatapultDamage();

                    bombCreateTime = Time.time;

                    catapult.gameObject.SetActive(true);
                    crossbowPos.gameObject.SetActive(false);
                    spellTower.gameObject.SetActive(false);


                    catapult.position = new Vector3(GameManager.instance.castleGO.GetComponent<MeshFilter>().renderer.bounds.center.x - 40,
                        catapult.position.y, catapult.position.z);

                    GUIManager.instance.bombIndicator.SetActive(true);
                    // Parks the bomb indicator and the shadow far out of view at (1000, 1000,
                    // 1000) until CreateBomb moves the shadow onto the first target.
                    GUIManager.instance.bombIndicator.transform.position = new Vector3(1000f, 1000f, 1000f);

                    bombShadow.transform.position = new Vector3(1000f, 1000f, 1000f);
                    break;
                case (int) PlayerProperties.Weapons.Tower:
                    weaponType = 2;

                    rate = UpgradeController.GetSpellTowerRate();
                    damage = UpgradeController.GetSpellTowerDamage();

                    spellCreateTime = Time.time;

                    catapult.gameObject.SetActive(false);
                    crossbowPos.gameObject.SetActive(false);
                    spellTower.gameObject.SetActive(true);

                    spellTower.position = new Vector3(GameManager.instance.castleGO.GetComponent<MeshFilter>().renderer.bounds.center.x - 40,
                        spellTower.position.y, spellTower.position.z);
                    break;
                default:
                    weaponType = 0;
                    rate = UpgradeController.GetCrossbowRate();
                    damage = UpgradeController.GetCrossbowDamage();

                    arrowCreateTime = Time.time;


                    catapult.gameObject.SetActive(false);
                    crossbowPos.gameObject.SetActive(true);
                    spellTower.gameObject.SetActive(false);

                    crossbowPos.position = new Vector3(GameManager.instance.castleGO.GetComponent<MeshFilter>().renderer.bounds.center.x, crossbowPos.position.y,
                        crossbowPos.position.z);
                    break;
            }

            // Power damages are loaded whatever weapon is selected.
            fireballDamage = UpgradeController.GetFireballDamage();
            HoADamage = UpgradeController.GetHoADamage();
        }

        void Update()
        {
            // Returning here freezes all touch handling, including half-finished special-power
            // drags, until the game resumes.
            if (GameManager.instance.isGamePaused)
                return;

            if (GameManager.instance.isGameFinished)
                return;

            // Only the first touch is read. Some checks use Input.mousePosition, which Unity also
            // drives from the first touch on touch devices.
            if (Input.touchCount > 0 && !GameManager.instance.isGameFinished)
            {
                // While the finger is down, this block runs every frame, so held touches keep
                // firing and drags keep updating.
                if (Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled)
                {
                    if (!specialPower)
                    {
                        // During the tutorial, before the weapon turn, a touch only shows a wait
                        // effect (and only when no tutorial step is active); it never fires.
                        if (TutorialManager.instance.isTutorialStage && !TutorialManager.instance.isWeaponTurn)
                        {
                            if (!TutorialManager.instance.isTutorialActive)
                                TutorialManager.instance.TouchWaitEffect(GUIManager.instance.uiCam.ScreenToWorldPoint(Input.mousePosition));

                            return;
                        }


                        switch (weaponType)
                        {
                            case 0:
                                // A touch fires unless it is both at or below y -280 and at or
                                // right of x 200, so the bottom-right corner is excluded. For
                                // example, (300, -300) is ignored, while (300, -100) or (100,
                                // -300) fires.
                                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y > -280f || Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 200f)
                                {
                                    touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                                    touchPos = new Vector3(touchPos.x, touchPos.y, 10f);

                                    // Rate limit while the finger is held. With rate 0.5 and the
                                    // last shot at 10.0, a frame at 10.4 skips, and a frame at
                                    // 10.52 fires and resets the timer.
                                    if (Time.time - arrowCreateTime > rate)
                                    {
                                        StartCoroutine(CreateArr());
                                        arrowCreateTime = Time.time;
                                    }
                                }
                                break;
                            case 1:
                                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y > -280f || Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 200f)
                                {
                                    touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                                    touchPos = new Vector3(touchPos.x, touchPos.y, 185f);

                                    if (Time.time - bombCreateTime > rate)
                                    {
                                        // Started by name, matching the
                                        // StopCoroutine("CreateBomb") call inside CreateBomb.
                                        StartCoroutine("CreateBomb");
                                        bombCreateTime = Time.time;
                                    }
                                }


                                break;
                            case 2:
                                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y > -280f || Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 200f)
                                {
                                    touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                                    touchPos = new Vector3(touchPos.x, touchPos.y, 185f);

                                    if (Time.time - spellCreateTime > rate)
                                    {
                                        StartCoroutine(CreateSpell());
                                        spellCreateTime = Time.time;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        if (fireballMove)
                        {
							// Left of one 5.5th of the screen width, the fireball keeps its x and
							// follows the finger only vertically. On a 1100-pixel-wide screen that
							// strip is the leftmost 200 pixels.
							if(Input.mousePosition.x > (Screen.width / 5.5f)){
                            	fireballGO.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y, 190f);
							}else{
								fireballGO.transform.position = new Vector3(fireballGO.transform.position.x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y, 190f);
							}

                        }else if (fireballRotate)
                        {
                            // Only x and y of touchPos matter here, because MouseAngle2 ignores z.
                            touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                            touchPos = new Vector3(touchPos.x, touchPos.y, 5f);

                            
							
                            // Sets the z rotation to the angle from the fireball toward the
                            // finger, so the fireball points where it will be launched.
                            fireballGO.transform.rotation = Quaternion.Euler(new Vector3(fireballGO.transform.rotation.x, fireballGO.transform.rotation.y, MouseAngle2(fireballGO.transform.position)));

                        }else if ( warrior)
                        {

                            ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                            // Raycasts from the touch. A hit on a collider tagged SpawnPoint moves
                            // the warrior to the castle's x, 50 units above that point. When the
                            // line changes, the blinking restarts on the new point every 0.2
                            // seconds.
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.collider.tag == "SpawnPoint")
                                {
                                    GUIManager.instance.warrior.transform.position = new Vector3(GameManager.instance.castle.position.x, hit.collider.transform.position.y + 50f, 190f);

                                    if (lineGO != hit.collider.gameObject)
                                    {
                                        CancelInvoke("SpawnPointIndicator");
                                        lineGO = hit.collider.gameObject;
                                        InvokeRepeating("SpawnPointIndicator", 0f, 0.2f);
                                    }
                                }
                            }

                        } else if(hailOfArrow)
                        {
                            // Hail of arrows and lightning share the same indicator, which is
                            // positioned with the UI camera.
                            GUIManager.instance.hailOfArrowInd.transform.position = new Vector3(GUIManager.instance.uiCam.ScreenToWorldPoint(Input.GetTouch(0).position).x, GUIManager.instance.uiCam.ScreenToWorldPoint(Input.GetTouch(0).position).y, 190f);
                        } else if(lightning)
                        {
                            GUIManager.instance.hailOfArrowInd.transform.position = new Vector3(GUIManager.instance.uiCam.ScreenToWorldPoint(Input.GetTouch(0).position).x, GUIManager.instance.uiCam.ScreenToWorldPoint(Input.GetTouch(0).position).y, 190f);
                        }
                    }
                    

                }

                // Release handling. Only Ended is checked, so a Canceled touch leaves the active
                // power waiting for a later release.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (TutorialManager.instance.isTutorialStage && !TutorialManager.instance.isWeaponTurn)
                    {
                        TutorialManager.instance.TouchEffectClose();
                    }

                    // The fireball takes two releases: the first locks its position and shows the
                    // direction marker, and the second launches it in that direction.
                    if (fireballMove)
                    {
                        fireballMove = false;
                        fireballRotate = true;
                        fireballGO.direction.SetActive(true);

                    }else if ( fireballRotate)
                    {
                        fireballRotate = false;
                        fireballGO.move = true;

                        GameManager.instance.PlayFireballSFX();
                        fireballGO.ActivateFireball();


                        // While tutorial status is 0, Tutor2Button is invoked by name after 2
                        // seconds.
                        if (PlayerProperties.GetTutorialStatus() == 0)
                            Invoke("Tutor2Button", 2f); 

                        specialPower = false;

                    }else if ( warrior)
                    {
                        warrior = false;
                        GUIManager.instance.warrior.GetComponent<WarriorController>().speed = 70;

                        // Releasing without ever touching a spawn point sends the warrior down
                        // spawnPoints[7]. Its z comes from the line's index in
                        // StageManager.spawnPoints.
                        if (lineGO == null)
                        {
                            lineGO = StageManager.instance.spawnPoints[7].gameObject;
                            GUIManager.instance.warrior.GetComponent<WarriorController>().SetPositionZ(FindSpawnSqeuence(lineGO.transform));

                        } else
                        {
                            GUIManager.instance.warrior.GetComponent<WarriorController>().SetPositionZ(FindSpawnSqeuence(lineGO.transform));
                        }
                        GUIManager.instance.warrior.GetComponent<WarriorController>().mobility = true;
                        GUIManager.instance.warrior.GetComponent<WarriorController>().animScript.Play("Run");
                        // Stops the blinking and hides every Indicator, since SpawnPointIndicator
                        // may have left one visible mid-blink.
                        CancelInvoke("SpawnPointIndicator");
                        lineGO = null;

                        foreach (Transform spawnPoint in StageManager.instance.spawnPoints)
                        {
                            spawnPoint.FindChild("Indicator").gameObject.SetActive(false);
                        }

                        GUIManager.instance.warrior.GetComponent<WarriorController>().readyToAttack = true;

                        specialPower = false;

                        if (PlayerProperties.GetTutorialStatus() == 0)
                            Invoke("Tutor2Button", 2f); 

                    } else if(hailOfArrow)
                    {
                        hailOfArrow = false;
                        // The target is taken from the main camera at release, while the indicator
                        // was placed with the UI camera.
                        lastFingerPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                        GUIManager.instance.hailOfArrowInd.SetActive(false);

                        arrowStartTime = Time.time;
                        StartCoroutine(CreateHailOfArrow());

                        specialPower = false;
                    } else if(lightning)
                    {
                        lightning = false;
                        lastFingerPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                        specialPower = false;

                        GUIManager.instance.hailOfArrowInd.SetActive(false);
                        // Called after the flags are cleared, so the next frame's touch handling
                        // is already back to normal firing.
                        Lightning();
                    }
                }
            }
        }

        /// <summary>
        /// Every frame while no special power is active, turns the active weapon to face touchPos;
        /// the tower is never rotated. It checks only for pause, so aiming continues after the game
        /// finishes.
        /// </summary>
        void LateUpdate()
        {
            if (GameManager.instance.isGamePaused)
                return;

            if (weaponType == 0)
            {
                if (!specialPower)
                {
                    // The crossbow is mirrored by the 180° y rotation and uses 180 minus the
                    // angle, while the catapult uses 180 plus it. CreateArr and CreateBomb give
                    // their projectiles the crossbow-style rotation.
                    crossbowPos.rotation = Quaternion.Euler(new Vector3(0f, 180f, 180f - MouseAngle(crossbowPos.position)));
                }
            } else if (weaponType == 1)
            {


                if (!specialPower)
                {
                    catapult.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f + MouseAngle(catapult.position)));
                }
            }
        }




        /// <summary>
        /// Invoked every 0.2 seconds during warrior placement. It starts a 0.2-second fade of the
        /// Indicator alpha from 1 to 0 or from 0 to 1, so the hovered line blinks. At any alpha in
        /// between, that tick does nothing.
        /// </summary>
        void SpawnPointIndicator()
        {
            if (lineGO)
            {

                if (lineGO.transform.FindChild("Indicator").renderer.material.color.a == 1f)
                {
                    TweenAlpha.Begin(lineGO.transform.FindChild("Indicator").gameObject, 0.2f, 0f);
                }
                else if (lineGO.transform.FindChild("Indicator").renderer.material.color.a == 0f)
                {
                    TweenAlpha.Begin(lineGO.transform.FindChild("Indicator").gameObject, 0.2f, 1f);
                }
            }
        }

        public void Lightning()
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (PlayerProperties.GetTutorialStatus() == 0)
                Invoke("Tutor2Button", 2f);

            // A sphere of radius 60 is cast up to 1000 units along the ray through the current
            // pointer, collecting every hit rather than the first.
            RaycastHit[] hits = Physics.SphereCastAll(ray, 60f, 1000, LayerMask.NameToLayer("IgnoreRayCast"));

            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.tag == "Monster")
                {
                    BaseMonster bm = hit.transform.GetComponent<BaseMonster>();
                    // A monster that already holds a lightning object is skipped, so repeated
                    // casts don't stack effects on it.
                    if (!bm.lightning)
                    {
                        GameObject lightning = Instantiate(monsterLightning, hit.transform.position, Quaternion.Euler(new Vector3(-90f, 0f, 0f))) as GameObject;
                        lightning.transform.parent = hit.transform;
                        bm.lightning = lightning;
                        bm.StartLightningCoroutine();
                    }
                }
            }

            StartCoroutine("StartParticle");
        }

        /// <summary>
        /// Spawns six bolts 0.3 seconds apart. Each is placed at a random offset up to 120 units
        /// around lastFingerPos, raised 350 in y at z 190. Each bolt is destroyed through
        /// StartDestroy just before the next one spawns, so each lives about 0.3 seconds.
        /// </summary>
        private IEnumerator StartParticle()
        {
            for (int i = 0; i < 6; ++i)
            {
                // Casting to Vector2 drops the sphere's z, leaving an x/y offset of length at most
                // 120.
                Vector2 pos = (Vector2) (UnityEngine.Random.insideUnitSphere * 120);
                GameObject par = Instantiate(lightningPrefab, new Vector3(lastFingerPos.x + pos.x, lastFingerPos.y + pos.y + 350, 190), Quaternion.Euler(new Vector3(-90f, 0f, 0f))) as GameObject;
                lightnings.Add(par.GetComponent<ParticleSystem>());

                yield return new WaitForSeconds(0.3f);
                par.GetComponent<LightningParticleController>().StartDestroy();
            }
        }

        /// <summary>
        /// Reuses the front pooled fireball or instantiates powers[0].prefab, places it at (0, 0,
        /// 5) and plays its animation. It becomes fireballGO, which Update drives once fireballMove
        /// is set.
        /// </summary>
        public void CreateFireball()
        {
            if (fireballList.Count > 0)
            {
                fireballGO = fireballList[0];
                fireballList.RemoveAt(0);


                fireballGO.transform.position = new Vector3(0f, 0f, 5f);
                fireballGO.animScript.Play();
            }else
            {
                GameObject go = Instantiate(GameManager.instance.powers[0].prefab, new Vector3(0f, 0f, 5f), Quaternion.identity) as GameObject;
                fireballGO = go.GetComponent<FireballController>();
                fireballGO.animScript.Play();
            }



        }

        /// <summary>
        /// Linear search by reference for the index of sPoint in the spawn points. If sPoint is
        /// absent, it returns spawnPoints.Count.
        /// </summary>
        int FindSpawnSqeuence(Transform sPoint)
        {
            int sequence = 0;
            for (sequence = 0; sequence < StageManager.instance.spawnPoints.Count; ++sequence)
            {
                if (sPoint == StageManager.instance.spawnPoints[sequence])
                    break;
            }

            return sequence;
        }

        /// <summary>
        /// For one second after arrowStartTime, every 0.05 seconds spawns an arrow at y 680 above a
        /// random point within 120 of lastFingerPos. clickPos receives the target y.
        /// </summary>
        IEnumerator CreateHailOfArrow()
        {
            GameManager.instance.PlayHoASFX();

            while (Time.time < arrowStartTime + 1f)
            {
                // The integer Random.Range excludes its maximum, so Random.Range(1, 2) is always
                // 1. That gives one arrow per tick, about 20 over the second.
                for (int i = 0; i < UnityEngine.Random.Range(1, 2); ++i)
                {
                    Vector2 pos = UnityEngine.Random.insideUnitCircle * 120;
                    GameObject arrow = Instantiate(GameManager.instance.powers[2].prefab, new Vector3(lastFingerPos.x + pos.x, 680, 190),
                        Quaternion.Euler(new Vector3(0f, 180f, 90f))) as GameObject;
                    arrow.GetComponent<HailOfArrowsController>().mobility = true;
                    arrow.GetComponent<HailOfArrowsController>().clickPos = lastFingerPos.y + pos.y;
                }

                yield return new WaitForSeconds(0.05f);
            }

            // In the tutorial refill stage, the refill step starts half a second after the volley.
            if (TutorialManager.instance.isTutorialStage && TutorialManager.instance.startRefillTutor)
            {
                yield return new WaitForSeconds(0.5f);
                TutorialManager.instance.RefillTutor();

            }


        }

        /// <summary>
        /// Plays the attack animation, waits 0.1 seconds, then activates a pooled or new arrow at
        /// the crossbow. The aim is computed after the wait, so finger movement during the delay
        /// changes the shot.
        /// </summary>
        IEnumerator CreateArr()
        {
            crossbowPos.gameObject.GetComponent<tk2dAnimatedSprite>().Play("Attack");

            yield return new WaitForSeconds(0.1f);
            ArrowController arrow;

            if (arrowList.Count > 0)
            {
                arrow = arrowList[0];
                arrowList.RemoveAt(0);

            } else
            {
                GameObject newArrow = Instantiate(arrowPrefab, crossbowPos.position, Quaternion.identity) as GameObject;
                arrow = newArrow.GetComponent<ArrowController>();


            }

            arrow.ActivateArrow(crossbowPos.position, Quaternion.Euler(new Vector3(0f, 180f, 180-MouseAngle(crossbowPos.position))));
        }

        /// <summary>
        /// Same flow as CreateArr for the catapult. The bomb flies toward touchPos, and the shadow
        /// is placed on that target at z 195.
        /// </summary>
        IEnumerator CreateBomb()
        {
            catapult.gameObject.GetComponent<tk2dAnimatedSprite>().Play("Attack");

            yield return new WaitForSeconds(0.1f);
            BombController bomb;

            if (bombList.Count > 0)
            {
                bomb = bombList[0];
                bombList.RemoveAt(0);
            } else
            {
                GameObject newbomb = Instantiate(bombPrefab, catapult.position, Quaternion.identity) as GameObject;
                bomb = newbomb.GetComponent<BombController>();


            }

            bombShadow.transform.position = new Vector3(touchPos.x, touchPos.y, 195f);
            bomb.ActivateBomb(touchPos, catapult.position, Quaternion.Euler(new Vector3(0f, 180f, 180 - MouseAngle(catapult.position))));

            GameManager.instance.PlayCatapultSFX();

            StopCoroutine("CreateBomb");

        }

        /// <summary>
        /// Spawns a new spell at the tower's SpawnPoint child after 0.1 seconds and sets its target
        /// to touchPos as read at that moment. Spells are not pooled.
        /// </summary>
        IEnumerator CreateSpell()
        {
            yield return new WaitForSeconds(0.1f);
            GameObject spell = Instantiate(spellPrefab, spellTower.Find("SpawnPoint").gameObject.transform.position, Quaternion.identity) as GameObject;

            spell.GetComponent<TowerSpellController>().target = touchPos;
        }

        /// <summary>
        /// Instantiates an arrow and sets its rotation from the current aim, without calling
        /// ActivateArrow.
        /// </summary>
        void CreateArrow()
        {
            GameObject arrow = Instantiate(arrowPrefab, crossbowPos.position, Quaternion.identity) as GameObject;
            arrow.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 180-MouseAngle(crossbowPos.position)));
        }

        /// <summary>
        /// Angle in degrees, from -180 to 180, of the vector from touchPos to startPoint. For
        /// example, startPoint (0, 0) with touch (0, 100) gives atan2(-100, 0) = -90.
        /// </summary>
        public float MouseAngle(Vector3 startPoint)
        {
            float angle = Mathf.Atan2(-touchPos.y + startPoint.y, -touchPos.x + startPoint.x) * 180 / Mathf.PI;

            return angle;
        }

        /// <summary>
        /// Angle of the opposite vector, from startPoint to touchPos, so it differs from MouseAngle
        /// by 180°. The same example gives 90.
        /// </summary>
        public float MouseAngle2(Vector3 startPoint)
        {
            float angle = Mathf.Atan2(touchPos.y - startPoint.y, touchPos.x - startPoint.x) * 180 / Mathf.PI;

            return angle;
        }
    }
