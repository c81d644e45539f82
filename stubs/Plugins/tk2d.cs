// Stand-in for 2D Toolkit's sprite animation: tk2dAnimatedSprite, tk2dSpriteAnimator and their clip library.
using System;
using UnityEngine;

// One frame of a clip; triggerEvent makes entering it raise the animation event.
[Serializable]
public class tk2dSpriteAnimationFrame
{
    public bool triggerEvent;
    public string eventInfo = "";
    public int eventInt;
}

// A named clip: frames shown at fps, looping or played once.
[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        Once,
    }

    public string name = "";
    public float fps = 30f;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public WrapMode wrapMode = WrapMode.Loop;
}

// The clip library a sprite plays from.
public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public int GetClipIdByName(string name)
    {
        for (int i = 0; clips != null && i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == name)
            {
                return i;
            }
        }
        return -1;
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        int id = GetClipIdByName(name);
        return id < 0 ? null : clips[id];
    }
}

// Plays clips of a library over scaled time; the two tk2d components below share it.
class tk2dClipPlayer
{
    public tk2dSpriteAnimationClip clip;
    public int clipId = -1;
    public float fps;
    public bool playing;
    float time;
    int frame = -1;
    int generation;

    public void Play(tk2dSpriteAnimation library, tk2dSpriteAnimationClip next)
    {
        if (next == null)
        {
            return;
        }
        clip = next;
        clipId = library == null || library.clips == null ? -1 : Array.IndexOf(library.clips, next);
        fps = next.fps;
        time = 0f;
        frame = -1;
        playing = true;
        generation++;
    }

    // Advances by fps * deltaTime; calls onEvent for each entered frame with an event, onComplete when a once-clip ends.
    public void Advance(float deltaTime, Action<int> onEvent, Action onComplete)
    {
        if (!playing || clip == null)
        {
            return;
        }
        int count = clip.frames == null ? 0 : clip.frames.Length;
        if (count == 0)
        {
            // nothing to show: a loop keeps playing, a once-clip ends at once
            if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
            {
                playing = false;
                if (onComplete != null) onComplete();
            }
            return;
        }
        int started = generation;
        time += fps * deltaTime;
        int target = (int)Math.Floor(time);
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
        if (once && target >= count)
        {
            target = count - 1;
        }
        while (frame < target && playing && generation == started)
        {
            frame++;
            tk2dSpriteAnimationFrame f = clip.frames[frame % count];
            if (f != null && f.triggerEvent && onEvent != null)
            {
                onEvent(frame % count);
            }
        }
        if (generation != started || !playing)
        {
            return;
        }
        if (once && time >= count)
        {
            playing = false;
            if (onComplete != null) onComplete();
        }
        else if (!once && frame >= count)
        {
            // keep the counters small: stay within one loop
            int loops = frame / count;
            frame -= loops * count;
            time -= loops * count;
        }
    }
}

// 2D Toolkit 1.x's tk2dAnimatedSprite: a sprite that plays clips of its library `anim`.
public class tk2dAnimatedSprite : MonoBehaviour
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
    public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

    public tk2dSpriteAnimation anim;
    public int clipId;
    public Color color = Color.white;

    // Properties, not fields: a copy made by Instantiate starts with no handlers.
    public AnimationCompleteDelegate animationCompleteDelegate { get; set; }
    public AnimationEventDelegate animationEventDelegate { get; set; }

    tk2dClipPlayer player = new tk2dClipPlayer();

    public bool Playing
    {
        get { return player.playing; }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return player.clip; }
    }

    public float ClipFps
    {
        get { return player.fps; }
        set { if (player.clip != null) player.fps = value > 0f ? value : player.clip.fps; }
    }

    // Plays the current clip again from its start, else the library's clip number clipId.
    public void Play()
    {
        tk2dSpriteAnimationClip clip = player.clip;
        if (clip == null && anim != null && anim.clips != null && clipId >= 0 && clipId < anim.clips.Length)
        {
            clip = anim.clips[clipId];
        }
        player.Play(anim, clip);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = anim == null ? null : anim.GetClipByName(name);
        if (clip == null)
        {
            Debug.LogWarning("tk2dAnimatedSprite " + this.name + ": no clip named " + name);
            return;
        }
        player.Play(anim, clip);
    }

    public void Stop()
    {
        player.playing = false;
    }

    void Update()
    {
        player.Advance(Time.deltaTime, OnEvent, OnComplete);
    }

    void OnEvent(int frameNum)
    {
        if (animationEventDelegate != null)
        {
            animationEventDelegate(this, player.clip, player.clip.frames[frameNum], frameNum);
        }
    }

    void OnComplete()
    {
        if (animationCompleteDelegate != null)
        {
            animationCompleteDelegate(this, player.clipId);
        }
    }
}

// 2D Toolkit 2.x's tk2dSpriteAnimator: plays clips of its Library on the sprite of its object.
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;

    // Properties, not fields: a copy made by Instantiate starts with no handlers.
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered { get; set; }
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted { get; set; }

    tk2dClipPlayer player = new tk2dClipPlayer();

    public bool Playing
    {
        get { return player.playing; }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return player.clip; }
    }

    public float ClipFps
    {
        get { return player.fps; }
        set { if (player.clip != null) player.fps = value > 0f ? value : player.clip.fps; }
    }

    // Plays the current clip again from its start, else the library's clip number DefaultClipId.
    public void Play()
    {
        tk2dSpriteAnimationClip clip = player.clip;
        if (clip == null && Library != null && Library.clips != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length)
        {
            clip = Library.clips[DefaultClipId];
        }
        player.Play(Library, clip);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = Library == null ? null : Library.GetClipByName(name);
        if (clip == null)
        {
            Debug.LogWarning("tk2dSpriteAnimator " + this.name + ": no clip named " + name);
            return;
        }
        player.Play(Library, clip);
    }

    public void Stop()
    {
        player.playing = false;
    }

    void Update()
    {
        player.Advance(Time.deltaTime, OnEvent, OnComplete);
    }

    void OnEvent(int frameNum)
    {
        if (AnimationEventTriggered != null)
        {
            AnimationEventTriggered(this, player.clip, frameNum);
        }
    }

    void OnComplete()
    {
        if (AnimationCompleted != null)
        {
            AnimationCompleted(this, player.clip);
        }
    }
}
