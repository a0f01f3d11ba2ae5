/*
 * Opens the feedback mail and the more-apps page through Application.OpenURL.
 */
using UnityEngine;

public class AGameUtils
{
    public static void SendFeedbackMail()
    {
        Application.OpenURL("mailto:feedback@game.example");
    }

    public static void moreAppsLink()
    {
        Application.OpenURL("http://more-apps.example/");
    }
}
