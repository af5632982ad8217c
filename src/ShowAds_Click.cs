/*
 * Asks an Android banner plugin to create a banner for mediaId_android and spotId_android, then
 * waits and asks again. Start runs as an endless coroutine, so the requests repeat while this
 * component keeps running.
 */
using UnityEngine;
using System.Collections;
public class ShowAds_Click : MonoBehaviour
{
    public string mediaId = "YOUR_ADSTIR_MEDIA_ID";
    public string mediaId_android = "YOUR_ADSTIR_MEDIA_ID";
    public string mediaId_iOS = "YOUR_ADSTIR_MEDIA_ID";
    public int spotId = 1;
    public int spotId_android = 1;
    public int spotId_iOS = 1;
    public float rotationTime = 30f;

    IEnumerator Start()
    {
        AndroidJavaClass plugin = new AndroidJavaClass("net.oira_project.adstirunityplugin.AdBannerController");
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

        while (true)
        {
            plugin.CallStatic("tryCreateBanner", activity, mediaId_android, spotId_android);
            // Mathf.Max keeps the wait at 30 s or longer. For example, a rotationTime of 10 still
            // waits 30 s.
            yield return new WaitForSeconds(Mathf.Max(30f, rotationTime));
        }
    }
}
