/*
 * Marks the object for deletion when messageToDestroy arrives. On a later update it deletes the
 * object once any AudioSource on it has stopped, so a sound already playing can finish.
 */
using UnityEngine;

public class ObjectDestroyOnMessage : ObjBase
{
    public string messageToDestroy;
    bool killThis=false;

    void Update()
    {
        if (killThis)
        {
            if (audio == null || !audio.isPlaying)
            {
                Delete(gameObject);
            }
        }
    }

    protected override void CatchMessage(string message)
    {
        if (message != null && message.Length > 0 && message == messageToDestroy)
        {
            killThis = true;
        }
    }
}
