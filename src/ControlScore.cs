/*
 * Shows the localized "score" label, a colon, then the account score.
 */
using UnityEngine;

public class ControlScore : ControlText {

    override protected string getStringValue() {
        return RecordLocalization.getStringLoc("score").getString() + ": " + ACCOUNT.GetScore();
    }
}
