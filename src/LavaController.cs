/*
 * Plays "BubbleAnim" on a randomly chosen bubble animator at a fixed interval picked once in
 * Start, between 0.7 and 3 seconds. It skips ticks while the game is finished or paused.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class LavaController : MonoBehaviour
    {
        public List<tk2dSpriteAnimator> bubbles = new List<tk2dSpriteAnimator>();
        private int lastNumber;

        private void Start()
        {
            InvokeRepeating("StartBubblesAnimation", 0.4f, Random.Range(0.7f, 3f));
        }

        private void StartBubblesAnimation()
        {
            if (GameManager.instance.isGameFinished)
                return;

            if (GameManager.instance.isGamePaused)
                return;

            if (bubbles.Count == 0)
                return;

            int number = Random.Range(0, bubbles.Count);

            // Rerolls so the same bubble is never picked twice in a row when there are at least
            // two. lastNumber starts at 0, so the first pick also avoids index 0.
            while (bubbles.Count > 1 && number == lastNumber)
            {
                number = Random.Range(0, bubbles.Count);
            }
            lastNumber = number;
            bubbles[number].Play("BubbleAnim");
        }
    }
