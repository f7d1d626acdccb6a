/*
 * Text control base that redraws children named "txt" only when the subclass's getStringValue
 * result changes.
 */
using UnityEngine;

public class ControlText : TouchObject {

    private string stringValue;

    void Start() {
        Redraw();
    }

    override protected void Update_This() {
        string newString = getStringValue();
        if (stringValue != newString) {
            stringValue = newString;
            Redraw();
        }
    }

    void Redraw() {
        SetText("txt", stringValue);
    }

    protected void SetText(string txtName, string str) {
        var objs = findWithNameDeepSet(txtName);

        // Null or empty strings are skipped, so Start draws nothing before the first update and
        // the base getStringValue's null never clears text.
        if (str != null && str.Length > 0) {
            for (int i = 0; i < objs.Length; i++) {
                var text = objs[i].GetComponent<ObjectText>();
                text.setTextAll(str);
                text.redraw();
            }
        }
    }

    virtual protected string getStringValue() {
        return null;
    }
}
