/*
 * Keeps its object across scene loads. OpenGameFeatAd calls show on the Android ad SDK's app
 * controller for the current Unity activity. The did* and fail* methods only log messages with
 * those callback names.
 */
using UnityEngine;
public class ShowAds_GameFeat : MonoBehaviour
{
    // Gameobject欄で指定したプレハブをここで操作できるようにしておく
    public GameObject admobObj;
	
	/// <summary>
	/// Marks the whole GameObject to survive scene changes, not just this component.
	/// </summary>
	void Awake () {
		//破棄しない設定
		DontDestroyOnLoad (this.gameObject);
		
	}

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    void OpenGameFeatAd(){
        try
        {
            AndroidJavaObject appController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            appController.Call("show", activity);
        }
        catch (System.Exception)
        {
            print("catchに入りました");
        }
    }
    
    void didShowGameFeatPopup(string msg) {
        Debug.Log("didShowGameFeatPopup");
    }
  
    void didCloseGameFeatPopup(string msg) {
        Debug.Log("didCloseGameFeatPopup");
    }
  
    void didFinishGameFeatPopup(string msg) {
        Debug.Log("didFinishGameFeatPopup");
    }
  
    void failGameFeatPopupData(string msg) {
        Debug.Log("failGameFeatPopupData");
    }
}
