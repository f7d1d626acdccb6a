/*
 * Shows the account's star count; the empty onTapAction override makes taps do nothing.
 */
using UnityEngine;

public class ControlStars : ControlText {
    override protected string getStringValue() {
        return "" + ACCOUNT.GetStars();
    }

    override protected void onTapAction() {
    }
}
