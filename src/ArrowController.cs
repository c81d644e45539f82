/*
 * Drives a reusable crossbow arrow that flies only while startArrow is set. ActivateArrow places
 * and rotates it and loads its damage from InputManager. ChangeDamage lets it pierce by cutting
 * its damage, and deactivates it once damage runs out. DeactivateArrow, also started when it
 * reaches the screen's top or right edge, parks it and adds it back to InputManager's arrowList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowController : MonoBehaviour {

    public List<GameObject> monsterList = new List<GameObject>();

    public int damage = 20;

    [HideInInspector]
    public int pierceAmount;

    private Vector3 screenPos;
    private float speed = 1800f;

    private bool deleting;

    public bool isHit;

    public bool startArrow = false;

    void Update()
    {
        if (!startArrow)
            return;
        // Translate uses local space, so left follows the rotation set in ActivateArrow; scaling
        // by deltaTime keeps the speed per second.
        transform.Translate(Vector3.left * speed * Time.deltaTime);

        // The top-right screen corner in world units is the bound the arrow's x or y is compared
        // with.
        screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
        if (transform.localPosition.x >= screenPos.x || transform.localPosition.y >= screenPos.y)
        {
            if (!deleting)
            {
                StartCoroutine(DeactivateArrow(0f));
                // Without this flag, every frame past the edge would start another coroutine and
                // add the arrow to the list again.
                deleting = true;
            }
        }
    }

    public void ChangeDamage()
    {
        if (UpgradeController.GetCrossbowSpecialLevel() > 0)
        {
            // Example: damage 20 at 25 percent gives pierceAmount 5 and leaves damage 15. The cast
            // truncates, but at least 1 is taken, so the damage always runs out.
            pierceAmount = (int)Mathf.Max(1f, damage * GameManager.instance.arrowDamagePercent / 100f);
            damage = damage - pierceAmount;
            if (damage <= 0)
            {
                StartCoroutine(DeactivateArrow(0f));
            }
            else
            {
                isHit = false;
            }
        }
    }

    public IEnumerator DeactivateArrow(float time)
    {
        yield return new WaitForSeconds(time);
       
        // Moves the arrow far out of view until it is reused.
        transform.position = new Vector3(1000, 1000, 1000);

        InputManager.instance.arrowList.Add(this);

        deleting = false;

        isHit = false;
        startArrow = false;
    }

    public void ActivateArrow(Vector3 pos, Quaternion rot)
    {
        transform.position = pos;
        transform.rotation = rot;
        startArrow = true;

        // Damage is reset on every launch, undoing cuts made by ChangeDamage on an earlier flight.
        damage = InputManager.instance.damage;

        GameManager.instance.PlayCrossbowSFX();
    }
}
