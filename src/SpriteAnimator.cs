using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays sprite frames on a UI Image and then moves on to the next animation in the list.
/// </summary>
public class SpriteAnimationController : MonoBehaviour
{
    Image thisImage;

    public List<SpriteAnimation> Animations;

    AnimationState animationState;

    public bool PlayOnAwake;

    int nextIndex;

    bool loopReplaced;

    void Awake()
    {
        thisImage = GetComponent<Image>();
        if (PlayOnAwake)
            Play();
        // Animations with no name get their list index as a name, for example "2".
        for (int i = 0; i < Animations.Count; i++)
            if (Animations[i].Name == null)
            {
                Animations[i].Name = i.ToString();
            }
    }

    public void Play()
    {
        if (Animations == null)
            return;
        StartCoroutine(Animating(Animations[0]));
    }

    public void Play(SpriteAnimation spriteAnimation)
    {
        StartCoroutine(Animating(spriteAnimation));
    }

    IEnumerator WaitStopAnimating()
    {
        while (animationState == AnimationState.Stopping)
            yield return null;

    }

    public void StopAnimating()
    {
        animationState = AnimationState.Stopping;
    }

    /// <summary>
    /// A looping animation is asked to stop, and this waits until the earlier loop ends before
    /// starting.
    /// </summary>
    IEnumerator Animating(SpriteAnimation animation)
    {
        if (animationState == AnimationState.InLoop)
        {
            animationState = AnimationState.Stopping;
            loopReplaced = true;
        }
        // Marked at once, so OnEnable right after Awake sees the animation already started.
        else if (animationState == AnimationState.Wait)
            animationState = AnimationState.InProgress;
        // Returns at once unless the state is Stopping. It is left when the old loop sets the
        // state to Wait.
        yield return StartCoroutine(WaitStopAnimating());
        animationState = AnimationState.InProgress;
        yield return new WaitForSeconds(animation.Delay);
        if (animation.Loop)
            animationState = AnimationState.InLoop;
        do
        {
            foreach (var frame in animation.Frames)
            {
                if (animationState == AnimationState.Stopping)
                    break;
                thisImage.sprite = frame;
                // With FPS 30 each frame shows for about 0.033 s. An FPS of 0 would divide by
                // zero.
                yield return new WaitForSeconds(1f / (animation.FPS));
            }
        } while (animationState == AnimationState.InLoop);
        animationState = AnimationState.Wait;
        // Plays the following list entries in order once this one ends. A looping entry stops the
        // chain until StopAnimating is called; a loop stopped by a newer Play leaves the chain to it.
        if (!loopReplaced && nextIndex + 1 < Animations.Count)
        {
            nextIndex++;
            Play(Animations[nextIndex]);
        }
        loopReplaced = false;
    }

    void OnEnable()
    {
        // Enabling the object resumes at the current entry, unless Awake has just started it.
        if (animationState == AnimationState.Wait)
            Play(Animations[nextIndex]);
    }

    void OnDisable()
    {
        animationState = AnimationState.Wait;
    }
}

[System.Serializable]
public class SpriteAnimation
{
    public string Name;
    public List<Sprite> Frames;
    public float Delay;
    public int FPS = 30;
    public bool Loop = true;
}

public enum AnimationState
{
    Wait,
    InProgress,
    InLoop,
    Stopping
}
