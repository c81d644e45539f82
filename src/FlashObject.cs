/*
 * Sets a UI sprite's alpha to 0.9 and, while the tutorial status is 0, runs the Flash coroutine on
 * it.
 */
using UnityEngine;
using System.Collections;

public class FlashObject : MonoBehaviour
{
    public UISprite GO;

    // Use this for initialization
    void Start()
    {
        GO = gameObject.GetComponent<UISprite>();
        GO.alpha = 0.9f;
        if(PlayerProperties.tutorialStatus == 0)
            StartCoroutine("Flash");
    }


    public IEnumerator Flash()
    {
        Color monsterColor = Color.white;
        float amount = 0.05f;
        
        // monsterColor starts as white with alpha 1. The loop body steps alpha by 0.05 every 0.05
        // s and reverses direction at 0.2 and 0.8; it runs only while alpha equals 2.
        while (monsterColor.a == 2)
        {
            if (GO.alpha > 0)
            {
                monsterColor.a -= amount;
                GO.alpha = monsterColor.a;

                if (Mathf.Approximately(GO.alpha, 0.2f))
                {
                    amount = -0.05f;
                }
                if (Mathf.Approximately(GO.alpha, 0.8f))
                {
                    amount = 0.05f;
                }
            }

            yield return new WaitForSeconds(0.05f);
        }
        // Leaves the sprite fully opaque once the coroutine ends.
        monsterColor.a = 1;
        GO.alpha = monsterColor.a;
    }



}
