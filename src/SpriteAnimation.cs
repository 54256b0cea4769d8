/*
 * Each Update while IsPlaying adds the frame's time to m_time and shows the sprite that time
 * reaches at FrameRate; past the last sprite it stops and resets m_time, so the next play starts
 * from the first sprite.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays Sprites once on the object's SpriteRenderer while IsPlaying, in unscaled time when
/// IgnoreTimeScale.
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    public bool             IsPlaying;
    public bool             IgnoreTimeScale;
    public List<Sprite>     Sprites = new List<Sprite>();
    public float            FrameRate = 12f;

    private float           m_time;

    private void Update()
    {
        if (IsPlaying == false)
        {
            return;
        }

        m_time += IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        // At 12 frames per second, 0.25 s gives frame 3, the fourth sprite.
        int frame = (int)(m_time * FrameRate);
        if (frame >= Sprites.Count)
        {
            IsPlaying = false;
            m_time = 0;
            return;
        }

        GetComponent<SpriteRenderer>().sprite = Sprites[frame];
    }
}
