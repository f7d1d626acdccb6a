/*
 * Sound toggle that mirrors the global mute flag into its on/off state, and on tap writes that
 * state back and saves it.
 */
using UnityEngine;

public class ControlSound : ObjectButtonText {
    private bool muted = false;
    void Awake() {
        onAwakeOn = !ObjBase.mute;
    }

    override protected void Update_This() {
        if (ObjBase.mute != muted) {
            muted = ObjBase.mute;
            SetState(!muted);
        }
    }

    override protected void onTap() {
        if (GetState()) {
            ObjBase.mute = false;
        } else {
            ObjBase.mute = true;
        }
        // Syncing muted here stops the next Update_This from calling SetState again.
        muted = ObjBase.mute;
        ACCOUNT.SetSoundState(!muted);
        ACCOUNT.Save();
    }
}
