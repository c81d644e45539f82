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

// What the two tk2d components share: they play clips of a library over scaled time.
public abstract class tk2dClipPlaying : MonoBehaviour
{
    tk2dSpriteAnimationClip clip;
    int clipId = -1;
    float fps;
    bool playing;
    float time;
    int frame = -1;
    int generation;

    protected abstract tk2dSpriteAnimation ClipLibrary { get; }
    protected abstract int StartClipId { get; }
    protected abstract void EventFrame(int frameNum);
    protected abstract void Completed(int clipId);

    public bool Playing
    {
        get { return playing; }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return clip; }
    }

    public float ClipFps
    {
        get { return fps; }
        set { if (clip != null) fps = value > 0f ? value : clip.fps; }
    }

    // Plays the current clip again from its start, else the library's clip number StartClipId.
    public void Play()
    {
        tk2dSpriteAnimation library = ClipLibrary;
        tk2dSpriteAnimationClip next = clip;
        if (next == null && library != null && library.clips != null && StartClipId >= 0 && StartClipId < library.clips.Length)
        {
            next = library.clips[StartClipId];
        }
        Play(library, next);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip next = ClipLibrary == null ? null : ClipLibrary.GetClipByName(name);
        if (next == null)
        {
            Debug.LogWarning(GetType().Name + " " + this.name + ": no clip named " + name);
            return;
        }
        Play(ClipLibrary, next);
    }

    public void Stop()
    {
        playing = false;
    }

    void Play(tk2dSpriteAnimation library, tk2dSpriteAnimationClip next)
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

    // Advances by fps * deltaTime; raises the event of each entered frame that has one, and the end of a once-clip.
    void Update()
    {
        if (!playing || clip == null)
        {
            return;
        }
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
        int count = clip.frames == null ? 0 : clip.frames.Length;
        if (count == 0)
        {
            // nothing to show: a loop keeps playing, a once-clip ends at once
            if (once)
            {
                playing = false;
                Completed(clipId);
            }
            return;
        }
        int started = generation;
        time += fps * Time.deltaTime;
        int target = (int)Math.Floor(time);
        if (once && target >= count)
        {
            target = count - 1;
        }
        while (frame < target && playing && generation == started)
        {
            frame++;
            tk2dSpriteAnimationFrame f = clip.frames[frame % count];
            if (f != null && f.triggerEvent)
            {
                EventFrame(frame % count);
            }
        }
        if (generation != started || !playing)
        {
            return;
        }
        if (once && time >= count)
        {
            playing = false;
            Completed(clipId);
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
public class tk2dAnimatedSprite : tk2dClipPlaying
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
    public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

    public tk2dSpriteAnimation anim;
    public int clipId;
    public Color color = Color.white;

    // Properties, not fields: a copy made by Instantiate starts with no handlers.
    public AnimationCompleteDelegate animationCompleteDelegate { get; set; }
    public AnimationEventDelegate animationEventDelegate { get; set; }

    protected override tk2dSpriteAnimation ClipLibrary
    {
        get { return anim; }
    }

    protected override int StartClipId
    {
        get { return clipId; }
    }

    protected override void EventFrame(int frameNum)
    {
        if (animationEventDelegate != null)
        {
            animationEventDelegate(this, CurrentClip, CurrentClip.frames[frameNum], frameNum);
        }
    }

    protected override void Completed(int id)
    {
        if (animationCompleteDelegate != null)
        {
            animationCompleteDelegate(this, id);
        }
    }
}

// 2D Toolkit 2.x's tk2dSpriteAnimator: plays clips of its Library on the sprite of its object.
public class tk2dSpriteAnimator : tk2dClipPlaying
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;

    // Properties, not fields: a copy made by Instantiate starts with no handlers.
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered { get; set; }
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted { get; set; }

    protected override tk2dSpriteAnimation ClipLibrary
    {
        get { return Library; }
    }

    protected override int StartClipId
    {
        get { return DefaultClipId; }
    }

    protected override void EventFrame(int frameNum)
    {
        if (AnimationEventTriggered != null)
        {
            AnimationEventTriggered(this, CurrentClip, frameNum);
        }
    }

    protected override void Completed(int id)
    {
        if (AnimationCompleted != null)
        {
            AnimationCompleted(this, CurrentClip);
        }
    }
}
