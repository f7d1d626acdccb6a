/*
 * Deletes its object once nothing on it is playing: no AnimatedSprite, no legacy Animation and no
 * AudioSource. The first Update only arms the check, which gives components one frame to start
 * playback.
 */
using UnityEngine;

public class ObjectDestroyOnFinish : ObjBase
{
    bool started = false;

    AnimatedSprite anime;

    // Use this for initialization
	void Start ()
    {
        anime = GetComponent<AnimatedSprite>();
	}

    /// <summary>
    /// Any one of the three still playing keeps the object alive. A missing component counts as not
    /// playing.
    /// </summary>
    bool isPlaying()
    {
        if (anime != null && anime.isPlaying())
            return true;

        if (animation != null && animation.isPlaying)
            return true;

        if (audio != null && audio.isPlaying)
            return true;

        return false;
    }

    void Update()
    {
        if (started && !isPlaying())
        {
            Delete();
        }
        else if (!started)
        {
            started = true;
        }
        else if (started && !isPlaying())
        {
            Delete();
        }
    }
}
