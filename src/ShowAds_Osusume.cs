/*
 * loadGF opens the Android ad SDK's app controller on the current Unity activity. It then plays
 * the click sound if the stored sound preference, which defaults to on, is set.
 */
using UnityEngine;

using System;
public class ShowAds_Osusume : MonoBehaviour
{
	public AudioSource clickSE;
	

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    void loadGF(){
        AndroidJavaObject appController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        appController.Call("show", activity);
        
        bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
    }
    
    /// <summary>
    /// These two handlers are empty, so messages with these names are accepted and ignored.
    /// </summary>
    void didShowGameFeat(String msg) {
    }
  
    void didCloseGameFeat(String msg) {
    }
}
