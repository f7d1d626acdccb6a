/*
 * Shows a scene's 1-based position beside a fixed "/total" label, e.g. index 0 reads "1"; Init
 * must set scene_id first.
 */
using UnityEngine;

public class ControlSceneNumber : ControlText {
    string scene_id;

    public void Init(string scene_id) {
        this.scene_id = scene_id;
        SetText("txt-max", "/" + LEVELS.getSCENESLen());
    }

    override protected string getStringValue() {
        return "" + (LEVELS.GetSceneIndex(scene_id) + 1);
    }

}
