/*
 * A tap marks the object for deletion. The object is removed on an update once its AudioSource, if
 * it has one, is no longer playing.
 */
using UnityEngine;

public class ObjectDestroyOnTap : TouchObject
{
    bool toKill = false;

    protected override void Update_This()
    {
        if (toKill)
        {
            if (audio == null || !audio.isPlaying)
            {
                Delete();
            }
        }
    }

    protected override void onTapAction()
    {
        toKill = true;
    }
}
