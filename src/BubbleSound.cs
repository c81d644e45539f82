/*
 * Plays the bubble sound through GameManager whenever the attached sprite animator raises an
 * animation event.
 */
using UnityEngine;

public class BubbleSound : MonoBehaviour {

    tk2dSpriteAnimator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<tk2dSpriteAnimator>();
        anim.AnimationEventTriggered = PlaySound;
	}

    public void PlaySound(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
    {
        GameManager.instance.PlayBubbleSFX();
    }

}
