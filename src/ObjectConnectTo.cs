/*
 * When messageToConnect arrives, reparents this object under the scene object found by the name
 * connectToName. Nothing happens if no such object exists or if the message field is empty.
 */
using UnityEngine;

public class ObjectConnectTo : ObjBase
{
    public string messageToConnect;
    public string connectToName;

    void connectTo()
    {
        GameObject connectToObj = GameObject.Find(connectToName);
        if (connectToObj != null)
        {
            transform.parent = connectToObj.transform;
        }
    }

    protected override void CatchMessage(string message)
    {
        if (messageToConnect != null && messageToConnect.Length > 0 && messageToConnect == message)
        {
            connectTo();
        }
    }
}
