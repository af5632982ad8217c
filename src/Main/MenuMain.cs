/*
 * Runs the menu scene. Start restores the sound setting and loads a counter named shikiryoku,
 * which regains one point per Constants.RECOV_SHIKI_TIME minutes since LAST_RECOV_TIME, up to
 * Constants.MAX_SHIKIRYOKU. While the count is below that cap, CalcShikiryoku repeats every second
 * to recount, save to PlayerPrefs and refresh the labels. With a count of zero, ClickShutsugeki
 * opens the store window, where GoogleIAB billing can refill the count through SuccessInApp.
 * Otherwise it opens stage selection, and SendGameScene hands the chosen stage and ship to
 * SaveData before loading GameScene.
 */
using UnityEngine;
using System;

public class MenuMain : MonoBehaviour
{
	 	public UILabel debugLbl;
	 	/// <summary>
	 	/// Recovery is counted from this time. It is stored as an invariant-culture string under
	 	/// LAST_RECOV_TIME, and UpdateShikiryoku parses it back the same way.
	 	/// </summary>
	 	private System.DateTime lastRecovTime = System.DateTime.MinValue;
		private System.DateTime nextRecovTime = System.DateTime.MinValue;
		/// <summary>
		/// Time left until the next point. CalcShikiryoku sets it to zero once the count is at the
		/// maximum.
		/// </summary>
		private TimeSpan recovTime = TimeSpan.Zero;
	 
	 	public GameObject kichiPanel;
		public GameObject DicPanel;
		public GameObject pnlWindowCollider;
		public GameObject storeWindow;
		public GameObject errMsgWindow;
		public GameObject stageSelectWindow;
		
		public UILabel lblStoreRecovTime;
		public UIImageButton btBuy;
		public UIImageButton btKichi;
		public UIImageButton btDic;
		public UIImageButton btSound;
		public UILabel errTextLabel;
		public UILabel lblShikiryoku;
		public UILabel lblRecovTime;
		public AudioSource clickSE;
		public AudioSource bgm;
		public GameObject admob_obj;

		
		
	 	private SqliteDatabase db = new SqliteDatabase();
		/// <summary>
		/// Current count. CalcShikiryoku clamps it to Constants.MAX_SHIKIRYOKU, and SuccessInApp
		/// sets it to that value.
		/// </summary>
		private int shikiryoku;
		/// <summary>
		/// Cached copy of the "sound" preference. Several handlers read PlayerPrefs again instead
		/// of this field.
		/// </summary>
		private bool sound;
		/// <summary>
		/// Static, so it keeps its value across scene loads. While it is false, the next inApp call
		/// only initializes billing. SendGameScene resets it after unbinding the service.
		/// </summary>
		public static bool inAppInitFlg = false;
		public static bool inAppSuccessFlg = false;
		private void Awake() {
	    	// Keeps the store window object through scene loads.
	    	DontDestroyOnLoad(storeWindow);
		}
		
	    void Start ()
		{
		// The default of 1 means sound is on when no preference has been stored yet.
		sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
    		changeSoundButtonSprite("sound-on");
    		bgm.Play();
    	} else {
    		changeSoundButtonSprite("sound-off");
    	}
		// Loads the count. If it is below the maximum, this also starts the per-second recount.
		UpdateShikiryoku();
		
		admob_obj.SetActive(true);
	}


	// Update is called once per frame
	void Update ()

	{
		 // SendGameScene sets initFlg for the GAME scene. Here the flag is cleared only when it
		 // was set for the menu scene.
		 if (SaveData.initFlg && SaveData.initScene == Constants.SCENE.MENU) {
			SaveData.initFlg = false;
		}
		 if(Application.platform == RuntimePlatform.Android)
		  {
		     // On Android, the back key starts the ad plugin and asks it for an exit popup. When
		     // didFinishGameFeatPopup is called, it saves and quits.
		     if(Input.GetKeyUp(KeyCode.Escape))
		     {
			      	AndroidJavaClass activityClass = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin"); //プラグインが実装されているクラス名
					AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
					activityClass.CallStatic("activateGF", activity, true, true, true);	//初期化
					activityClass.CallStatic("loadExitPopupAd", activity, "Camera");	//遷移ボタン押下時にダイアログを表示
			     	return;
			 }
		  }
	  }
	  
	  void didShowGameFeatPopup(String msg) {
        Debug.Log("didShowGameFeatPopup");
    }
  
    void didCloseGameFeatPopup(String msg) {
        Debug.Log("didCloseGameFeatPopup_menu");
    }
  
    void didFinishGameFeatPopup(String msg) {
        Debug.Log("didFinishGameFeatPopup");
        
        // Saves preferences before Application.Quit so pending writes are not lost.
        PlayerPrefs.Save();
        Application.Quit();
    }
  
    void failGameFeatPopupData(String msg) {
        Debug.Log("failGameFeatPopupData");
    }
  	void OnApplicationQuit() {
		//アプリ終了前に IAB サービスの接続を解除します。
		GoogleIAB.unbindService();
		// Billing is unbound here as well as before a scene change, and preferences are flushed
		// before exit.
		PlayerPrefs.Save();
	}
	
	
	void ClickShutsugeki() {
		// At zero, the store window opens in place of stage selection. Both paths then play the
		// click sound, using a fresh read of the preference.
		if (shikiryoku == 0) {
			pnlWindowCollider.SetActive(false);
	    	storeWindow.SetActive(true);
	    	
	    	// Sprite base name: suffix "1" is used for normal and hover, suffix "2" for pressed
	    	// and disabled.
	    	string buyBtnSpUnique = "en-a";
	    
		    btBuy.normalSprite = buyBtnSpUnique + "1";
			btBuy.hoverSprite = buyBtnSpUnique + "1";
			btBuy.pressedSprite = buyBtnSpUnique + "2";
			btBuy.disabledSprite = buyBtnSpUnique + "2";
		
			// The child UISprite is set directly as well, so the visible image matches the new
			// sprite names right away.
			UISprite sprite = btBuy.gameObject.GetComponentInChildren<UISprite>();
			sprite.spriteName = buyBtnSpUnique + "1";
	    	
	    	// Shows recovTime as last computed by CalcShikiryoku, which refreshes it every second
	    	// while the count is below the maximum.
	    	lblStoreRecovTime.text = "回復まであと" + recovTime.Minutes + ":" + recovTime.Seconds;
	    	
	    	Animation storeWindowAnim = storeWindow.GetComponent<Animation>();
	    	storeWindowAnim.Play();
	    }else{
	    	OpenStageSelectWiondow();
	    }
    	bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
	    if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}

	}
	
	void ClickKichi() {
    	// The enabled flag doubles as the selection state. The selected tab's button is disabled,
    	// so a second click returns here, and its "2" sprites mark it as selected.
    	if (!btKichi.enabled) {
    		return;
    	}

		kichiPanel.SetActive(true);
		DicPanel.SetActive(false);

		btKichi.enabled = false;
		
	    btKichi.normalSprite = "kiti2";
		btKichi.hoverSprite = "kiti2";
		btKichi.pressedSprite = "kiti2";
		btKichi.disabledSprite = "kiti2";
	
		UISprite sprite = btKichi.gameObject.GetComponentInChildren<UISprite>();
		sprite.spriteName = "kiti2";

		btDic.enabled = true;
		
	    btDic.normalSprite = "zukan1";
		btDic.hoverSprite = "zukan1";
		btDic.pressedSprite = "zukan1";
		btDic.disabledSprite = "zukan1";
		
		UISprite sprite2 = btDic.gameObject.GetComponentInChildren<UISprite>();
		sprite2.spriteName = "zukan1";
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
    }
    
    /// <summary>
    /// Mirror of ClickKichi for the other tab. In addition, it sends InitDictionary to DicPanel
    /// each time the panel is shown.
    /// </summary>
    void ClickDictionary() {
    	if (!btDic.enabled) {
    		return;
    	}

		kichiPanel.SetActive(false);
		DicPanel.SetActive(true);

	    btKichi.enabled = true;
		
	    btKichi.normalSprite = "kiti1";
		btKichi.hoverSprite = "kiti1";
		btKichi.pressedSprite = "kiti1";
		btKichi.disabledSprite = "kiti1";
	
		UISprite sprite = btKichi.gameObject.GetComponentInChildren<UISprite>();
		sprite.spriteName = "kiti1";

		btDic.enabled = false;
		
	    btDic.normalSprite = "zukan2";
		btDic.hoverSprite = "zukan2";
		btDic.pressedSprite = "zukan2";
		btDic.disabledSprite = "zukan2";
		
		UISprite sprite2 = btDic.gameObject.GetComponentInChildren<UISprite>();
		sprite2.spriteName = "zukan2";
		
		DicPanel.SendMessage("InitDictionary");
		
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
    }
    
    void OpenBrowser_Inline() {
    	
		Application.OpenURL("http://www.app-studio.example/android/index.html");
		
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
    }
    
    void ChangeSoundState() {
    	// The new state is saved at once. The click sound is checked after the toggle, so it plays
    	// only when sound is turned on.
    	if (sound) {
    		sound = false;
    		PlayerPrefs.SetInt("sound", 0);
    		changeSoundButtonSprite("sound-off");
    		bgm.Stop();
    	} else {
    		sound = true;
    		PlayerPrefs.SetInt("sound", 1);
    		changeSoundButtonSprite("sound-on");
    		bgm.Play();
    	}
		PlayerPrefs.Save();
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}


    }
    
    /// <summary>
    /// All four state sprites get the same name, so the button looks the same in every state.
    /// </summary>
    private void changeSoundButtonSprite(string spriteNm) {
    
		btSound.normalSprite = spriteNm;
		btSound.pressedSprite = spriteNm;
		btSound.hoverSprite = spriteNm;
		btSound.disabledSprite = spriteNm;
		
		UISprite spriteComp = btSound.GetComponentInChildren<UISprite>();
		spriteComp.spriteName = spriteNm;
    }
    
    /// <summary>
    /// Turns on pnlWindowCollider together with the window. CloseSelectStageWindow turns both off
    /// again.
    /// </summary>
    void OpenStageSelectWiondow() {
    	pnlWindowCollider.SetActive(true);
		stageSelectWindow.SetActive(true);
		Animation stageSelectWindowAnim = stageSelectWindow.GetComponent<Animation>();
    	stageSelectWindowAnim.Play();
    }
    
    void CloseSelectStageWindow() {
    	pnlWindowCollider.SetActive(false);
    	stageSelectWindow.SetActive(false);
    	bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
    }
    
    /// <summary>
    /// Plays no sound, because inApp calls this and then plays its own click.
    /// </summary>
    void CloseStoreWindow() {
    	pnlWindowCollider.SetActive(false);
    	storeWindow.SetActive(false);
    }
    
    void SendGameScene() {
    	// Reads the stage picked in the StageSelect component and KichiMain's ship, storing both
    	// in SaveData statics for the next scene.
    	int selectStageNo = stageSelectWindow.GetComponent<StageSelect>().selectStageNo;
    	SaveData.stageNo = selectStageNo;
    	
    	SaveData.shipNo = KichiMain.selectShipNo;
    	SaveData.initFlg = true;
    	SaveData.initScene = Constants.SCENE.GAME;
		// Unbinds billing and clears inAppInitFlg, so the next store use initializes billing
		// again. LoadLevel comes last, after the click sound is started.
		GoogleIAB.unbindService();
		MenuMain.inAppInitFlg = false;
		bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
    	Application.LoadLevel("GameScene");
    }
	void cancelStoreWindow() {
		pnlWindowCollider.SetActive(false);
		storeWindow.SetActive(false);
		bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	void inApp()
	{
		CloseStoreWindow();
		// The first call only initializes billing and sets the flag. A purchase is requested only
		// on a later call.
		if (!inAppInitFlg) {
			GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
			inAppInitFlg = true;
		} else {
			//購入
			GoogleIAB.purchaseProduct("shikiryoku");
		}
		bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
		
	}
	
	
	public void SuccessInApp()
	{
		debugLbl.text += "SuccessInAppはいった";
			//アイテム消費完了リアクション
					shikiryoku = Constants.MAX_SHIKIRYOKU;
					PlayerPrefs.SetInt("shikiryoku", shikiryoku);
					lastRecovTime = System.DateTime.Now;
					PlayerPrefs.SetString("LAST_RECOV_TIME", lastRecovTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
					PlayerPrefs.Save();
					debugLbl.text += "SuccessInApp セーブ完了";
					print("セーブ終わり");
			print("はいってる");
	}
	
	
	/// <summary>
	/// Consumes the "shikiryoku" product so it can be bought again.
	/// </summary>
	public void ConsumeShikiryokuItem()
	{
		//消費
		GoogleIAB.consumeProduct("shikiryoku");
	}
	
	void cancelErrMsgWindow() {
		pnlWindowCollider.SetActive(false);
		errMsgWindow.SetActive(false);
		bool sound = (PlayerPrefs.GetInt("sound",1)==1) ? true : false;
		if (sound) {
			 clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	void UpdateShikiryoku() {
		shikiryoku = PlayerPrefs.GetInt("shikiryoku", Constants.MAX_SHIKIRYOKU);
		// "newDate" is the fallback meaning no time has been stored yet. On first run, now is
		// saved as the starting point, and the count defaults to the maximum.
		if (PlayerPrefs.GetString("LAST_RECOV_TIME", "newDate").Equals("newDate")) {
			//最終回復日時が初期設定の場合
			lastRecovTime = System.DateTime.Now;
			PlayerPrefs.SetString("LAST_RECOV_TIME", lastRecovTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		} else {
			//最終回復日時が格納されている場合
			lastRecovTime = System.DateTime.Parse(PlayerPrefs.GetString("LAST_RECOV_TIME"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (shikiryoku < Constants.MAX_SHIKIRYOKU ) {
			CalcShikiryoku();
		}
		
	}
	
	/// <summary>
	/// Counts whole intervals since lastRecovTime. For example, with RECOV_SHIKI_TIME at 5 and 760
	/// s elapsed, floor(760 / 300) gives 2 points.
	/// </summary>
	void CalcShikiryoku() {
		System.TimeSpan elapseTime = System.DateTime.Now.Subtract(lastRecovTime);
		int recovSikiryoku = (int)System.Math.Floor(elapseTime.TotalSeconds / (Constants.RECOV_SHIKI_TIME * 60d));
		shikiryoku = shikiryoku + recovSikiryoku;
		
		if (shikiryoku > Constants.MAX_SHIKIRYOKU) {
			shikiryoku = Constants.MAX_SHIKIRYOKU;
		}
		
		//最終回復日時を計算
		if (recovSikiryoku > 0) {
			// When the count reaches the cap, any partial progress is dropped and the clock
			// restarts at now.
			if (shikiryoku == Constants.MAX_SHIKIRYOKU) {
				lastRecovTime = System.DateTime.Now;
			} else {
				//1回以上回復時に最終回復日時を更新
				int resetSecond = (int)(elapseTime.TotalSeconds - (recovSikiryoku * Constants.RECOV_SHIKI_TIME * 60));
				TimeSpan reductESpan = new System.TimeSpan(0, 0, resetSecond);
				lastRecovTime = System.DateTime.Now.Subtract(reductESpan);
			}
		}
		TimeSpan recovTimeSpan = new TimeSpan(0, Constants.RECOV_SHIKI_TIME, 0);
		// Continuing the example: now minus 160 s plus 300 s gives a next recovery at now plus 140
		// s, so recovTime is 2:20.
		nextRecovTime = lastRecovTime.Add(recovTimeSpan);
		
		//回復につかう残り秒数
		if (shikiryoku == Constants.MAX_SHIKIRYOKU) {
			recovTime = TimeSpan.FromTicks(0);
			// Stops the one-second repeat once the count is full, and starts one only if it is not
			// already running. Ticks that gain no point leave lastRecovTime unchanged.
			if (IsInvoking(("CalcShikiryoku"))) {
				CancelInvoke("CalcShikiryoku");
			}
		} else {
			recovTime = nextRecovTime.Subtract(System.DateTime.Now);
			if (!IsInvoking(("CalcShikiryoku"))) {
				InvokeRepeating("CalcShikiryoku", 0.1f, 1.0f);
			}
		}
		
		//値を保存
		PlayerPrefs.SetInt("shikiryoku", shikiryoku);
		PlayerPrefs.SetString("LAST_RECOV_TIME", lastRecovTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		PlayerPrefs.SetString("NEXT_RECOV_TIME", nextRecovTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
		UpdateShikiryokuLabel();
	}
	
	void UpdateShikiryokuLabel() {
		lblShikiryoku.text = shikiryoku.ToString();
		if (shikiryoku < Constants.MAX_SHIKIRYOKU) {
			// D2 pads each part, so 2 minutes 20 seconds shows as "02:20". A full count shows
			// "00:00".
			lblRecovTime.text = recovTime.Minutes.ToString("D2") + ":" + recovTime.Seconds.ToString("D2");
		} else {
			lblRecovTime.text = "00:00";
		}
	}
	
}
