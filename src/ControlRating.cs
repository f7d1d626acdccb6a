/*
 * Shows the account's star count in the ObjectText of a child named "text". Each update it polls
 * the count and, on a change, redraws the text and sends a rating-changed message. A tap sends the
 * rating-menu message.
 */
using UnityEngine;

public class ControlRating: TouchObject {
    ObjectText txt;

    int currRating = -1;

    void Start() {
        GameObject textObject = findWithNameDeep(this.gameObject, "text");
        if (textObject != null) {
            txt = textObject.GetComponent<ObjectText>();
        }

        currRating = ACCOUNT.GetStars();
        setText(currRating);

        // Without an existing collider, adds a 100x100 box shifted 20 units down to give the
        // control a hit area.
        if (this.collider == null) {
            BoxCollider newCollider = this.gameObject.AddComponent<BoxCollider>();
            newCollider.size = new Vector3(100, 100, 1);
            newCollider.center += Vector3.down * 20;
        }

        onTapMessage = PUBLIC.MESSAGE_RATINGMENU;
    }

    void setText(int n) {
        txt.setTextAll("" + n);
        txt.redraw();
    }

    override protected void Update_This() {
        int newRating = ACCOUNT.GetStars();
        if (currRating != newRating) {
            currRating = newRating;
            setText(currRating);

            SendMessage(PUBLIC.MESSAGE_RATINGCHANGED);
        }
    }
}
