/*
 * Shows and hides a full-screen black-out content, looked up by key and channel. Show stores the
 * channel in a static field so that Hide, which takes no arguments, finds the same instance. Hide
 * stops the mask pulse before it deactivates the object.
 */
using UnityEngine;

public class BlackOutContent : UIContent
{
    private const string PARAM_KEY = "BlackOut Content";

    static private int channel = -1;
    public UVRectangleMaskController uvRectangleController;

    static public BlackOutContent Show(int _channel = -1)
    {
        // The most recent Show sets the channel that every later Hide uses.
        channel = _channel;
        BlackOutContent content = UIContent.GetContent(PARAM_KEY, channel) as BlackOutContent;
        content.gameObject.SetActive(true);
        return content;
    }
    static public void Hide()
    {
        BlackOutContent content = UIContent.GetContent(PARAM_KEY, channel) as BlackOutContent;
        content.uvRectangleController.StopPulse();
        content.gameObject.SetActive(false);
    }
}
