/*
 * Runs the game scene's flow through the static gameMode. A one-time reset runs when SaveData
 * flags a new game scene, then INIT waits 1 s before HOWTO. A tutorial or help window stays up
 * until a button handler sets START, and START becomes BATTLE after 1.3 s. CLEAR and GAMEOVER
 * write the results. Other scripts coordinate through the public statics gameMode, point,
 * addPointFlg and sound. Results go to SQLite tables through SqliteDatabase and to PlayerPrefs.
 * Button handlers and popup callbacks are called by name.
 */
using UnityEngine;

public class GameMain : MonoBehaviour
{
	private SqliteDatabase db = new SqliteDatabase();

	/// <summary>
	/// Read and written by every script; it stays HOWTO until the reset in Update sets INIT.
	/// </summary>
	public static Constants.GAME_MODE gameMode = Constants.GAME_MODE.HOWTO;
	public GameObject clearSprite;
	public GameObject pnlKakutokuCoin;
	public UILabel lblKakutokuCoin;
	public GameObject pauseWindow;
	public GameObject howtoWindow;
	public GameObject tutorialWindow;
	public UISprite tutorialSprite;
	public UILabel pointLabel;
	public GameObject btRight;
	public GameObject btLeft;
	/// <summary>
	/// Reset to false on scene init; while it is false, the START case schedules finishStartMode on
	/// every frame.
	/// </summary>
	public static bool startMoveFlag;
	/// <summary>
	/// Time.timeScale saved on pause, restored on resume or game over.
	/// </summary>
	public float saveTimeScale; 
	public Constants.GAME_MODE saveGameMode; 
	public static float gameTime;
	public AudioSource bgm1;
	public AudioSource bgm2;
	public AudioSource toubatsuSE;
	public AudioSource clickSE;

	/// <summary>
	/// fixedPoint is the stored total from player_info and point is this run's earnings; the label
	/// and the saved total use their sum.
	/// </summary>
	public static int fixedPoint;
	public static int point;
	public static bool addPointFlg;

	/// <summary>
	/// Whether the stage was cleared before this run. It chooses tutorial or help, and whether
	/// stage_info is updated.
	/// </summary>
	bool clearFlg;	
	/// <summary>
	/// Makes the GAMEOVER bookkeeping run once.
	/// </summary>
	bool gameOverUpdateFlg;

	public static bool sound;

	/// <summary>
	/// Current tutorial page, kept within 1..MAX_PAGE_TUTORIAL by the arrow handlers.
	/// </summary>
	private int nowPage;

	void Awake ()
	{
		// PCで60FPSで動くようにする
		Application.targetFrameRate = Constants.FPS;
	}

	void Start()
	{
		gameOverUpdateFlg = false;
	}


	void Update ()
	{
		if(!Application.loadedLevelName.Equals("GameScene")){
			return;
		}
	
		// One-time reset when SaveData marks a fresh game scene; clearing initFlg at the end stops
		// it from repeating.
		if(SaveData.initFlg && SaveData.initScene == Constants.SCENE.GAME) {
			// Sound defaults to on (1) when the key is missing.
			sound = PlayerPrefs.GetInt("sound",1) == 1 ? true : false;
			if(sound){
				bgm1.Play ();
			}
			gameMode = Constants.GAME_MODE.INIT;
			startMoveFlag = false;
			saveTimeScale = 0f;
			gameTime = 0f;
			addPointFlg = false;
			clearFlg = false;
			gameOverUpdateFlg = false;

			// 所持ポイントを取得する
			fixedPoint = SelectPlayerInfo();
			point = 0;
			// 現在のステージのクリア状態を取得する
			clearFlg = SelectStageInfo();

			// ポイント更新
			UpdatePointLbl ();

			SaveData.initFlg = false;
		}

		gameTime += Time.deltaTime;

		switch (gameMode) {
		case Constants.GAME_MODE.INIT:
			if (!IsInvoking ("ChangeHowtoMode")) {
				Invoke ("ChangeHowtoMode", 1f);
			}
			break;
		case Constants.GAME_MODE.HOWTO:
			// An uncleared stage 1 shows the paged tutorial from page 1. Otherwise the help window
			// opens, and SetMessageLabel picks a random page for it.
			if (SaveData.stageNo == 1 && !clearFlg) {
				if (!tutorialWindow.activeSelf) {
					nowPage = 1;
					tutorialSprite.spriteName = "tyu" + nowPage;
					btLeft.SetActive (false);
					btRight.SetActive (true);
					tutorialWindow.SetActive (true);
				}
			} else {
				if (!howtoWindow.activeSelf) {
					howtoWindow.SetActive (true);
					howtoWindow.SendMessage ("SetMessageLabel");
				}
			}
			break;
		case Constants.GAME_MODE.START:
			if (!startMoveFlag) {
				Invoke ("finishStartMode", 1.3f);
			}
			break;
		case Constants.GAME_MODE.BATTLE:
			if(addPointFlg){
				UpdatePointLbl();
				addPointFlg = false;
			}
			break;
		case Constants.GAME_MODE.BOSS_ENT:
			break;
		case Constants.GAME_MODE.PAUSE:
			break;
		case Constants.GAME_MODE.CLEAR:
			// The inactive clearSprite is the run-once guard, because this block activates it.
			if (!clearSprite.activeSelf) {
				// クリアポップアップ
				clearSprite.SetActive (true);
				// ポイント出力
				pnlKakutokuCoin.SetActive (true);
				lblKakutokuCoin.text = point.ToString ();

				Animation anim = clearSprite.GetComponent<Animation> ();
				anim.Play ();
				// SQLite更新
				UpdatePlayerInfo ();
				if (!clearFlg) {
					// ステージクリア状態を変更する
					UpdateStageInfo ();
				}
				UpdateEnemyInfo ();

				// 残り回数を-1
				int shikiryoku = PlayerPrefs.GetInt ("shikiryoku", Constants.MAX_SHIKIRYOKU);
				shikiryoku--;
				PlayerPrefs.SetInt("shikiryoku", shikiryoku);
				PlayerPrefs.SetString("LAST_RECOV_TIME", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
				PlayerPrefs.Save();

				if(sound){
					bgm1.Stop();
					bgm2.Stop();
					toubatsuSE.Play();
				}

				// Shows the ad popup after 7 s; its close callback loads the menu.
				Invoke("ShowGameFeatAd", 7f);
			}
			break;
		case Constants.GAME_MODE.GAMEOVER:
			if(!gameOverUpdateFlg){
				if (IsInvoking ("finishStartMode")) {
					CancelInvoke ("finishStartMode");
				}

				// 残り回数を-1
				int shikiryoku = PlayerPrefs.GetInt ("shikiryoku", Constants.MAX_SHIKIRYOKU);
				shikiryoku--;
				PlayerPrefs.SetInt("shikiryoku", shikiryoku);
				PlayerPrefs.SetString("LAST_RECOV_TIME", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
				PlayerPrefs.Save();

				gameOverUpdateFlg = true;
			}
			break;
		default:
			break;
		}
	}

	private void ShowGameFeatAd(){
		// Gets the current Android activity through the Unity player class and asks the plugin to
		// load a popup; AndroidJavaClass works only on Android.
		AndroidJavaClass gameFeatClass = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

		gameFeatClass.CallStatic ( "activateGF", new object[]{activity, true, true, true} );
		gameFeatClass.CallStatic ( "setPopupProbability", new object[]{1} );
		gameFeatClass.CallStatic ( "loadPopupAd", new object[]{activity, "Camera"} );
	}
	
	// ショーウインドウ表示時
	void didShowGameFeatPopup( string msg ) {
		Debug.Log ("didShowGameFeatPopup");
	}
	// ショーウインドウ非表示時
	void didCloseGameFeatPopup( string msg ) {
		Debug.Log ("didCloseGameFeatPopup");
		// Closing the popup returns to MenuScene.
		ChangeScene ();
	}
	// ショーウインドウ表示完了時
	void didFinishGameFeatPopup( string msg ) {
		Debug.Log ("didFinishGameFeatPopup");
	}
	// ショーウインドウデータ取得失敗時
	void failGameFeatPopupData( string msg ) {
		Debug.Log ("failGameFeatPopupData");
	}

	private void finishStartMode()
	{
		gameMode = Constants.GAME_MODE.BATTLE;
	}

	private void UpdatePointLbl()
	{
		pointLabel.text = (point + fixedPoint).ToString ();
	}

	private void ChangeHowtoMode()
	{
		gameMode = Constants.GAME_MODE.HOWTO;
	}

	//ポーズ押下
	void ChangePauseMode ()
	{
		// Toggles only between BATTLE and PAUSE. Pausing saves the mode and timeScale and sets
		// timeScale to 1e-05, which is near zero but not zero.
		if (gameMode != Constants.GAME_MODE.BATTLE && gameMode != Constants.GAME_MODE.PAUSE) {
			return;
		}
		//pause中なら通常モードにする
		if (gameMode == Constants.GAME_MODE.PAUSE) {
			gameMode = saveGameMode;
			Time.timeScale = saveTimeScale;
			pauseWindow.SetActive (false);
		}
		//pause中でないならpauseモードにする
		else {
			saveGameMode = gameMode;
			saveTimeScale = Time.timeScale;
			gameMode = Constants.GAME_MODE.PAUSE;
			Time.timeScale = 1e-05f;
			pauseWindow.SetActive (true);
		}
		if(sound){
			clickSE.PlayOneShot (clickSE.clip);
		}
	}

	void ChangGameStartMode ()
	{
		gameMode = Constants.GAME_MODE.START;

		// Closes whichever intro window is open, and gameTime restarts at 0 for the battle.
		if (tutorialWindow.activeSelf) {
			tutorialWindow.SetActive (false);
		} else {
			howtoWindow.SetActive (false);
		}
		gameTime = 0f;
		if(sound){
			clickSE.PlayOneShot (clickSE.clip);
		}
	}

	void ChangeGameOverMode ()
	{
		// Restores the timeScale saved on pause, since this also closes the pause window.
		Time.timeScale = saveTimeScale;
		gameMode = Constants.GAME_MODE.GAMEOVER;
		Player.selectGameOver = true;
		pauseWindow.SetActive (false);
		if(sound){
			clickSE.PlayOneShot (clickSE.clip);
		}
	}

	void ChangeScene()
	{
		Application.LoadLevel ("MenuScene");
	}

	void ClickRight()
	{
		nowPage++;
		btLeft.SetActive (true);
		// Clamps at MAX_PAGE_TUTORIAL and hides the right arrow there; with 5 pages, the last
		// shows "tyu5".
		if (nowPage >= Constants.MAX_PAGE_TUTORIAL) {
			nowPage = Constants.MAX_PAGE_TUTORIAL;
			btRight.SetActive (false);
		}
		tutorialSprite.spriteName = "tyu" + nowPage;
	}

	void ClickLeft()
	{
		nowPage--;
		btRight.SetActive (true);
		// Clamps at page 1 and hides the left arrow there.
		if (nowPage <= 1) {
			nowPage = 1;
			btLeft.SetActive (false);
		}
		tutorialSprite.spriteName = "tyu" + nowPage;
	}

	private int SelectPlayerInfo()
	{
		db.Open(Constants.dbFilePath);
		
		string query = " select point" + " from player_info;";

		DataTable value = db.ExecuteQuery(query);

		// Reads the point column of the first player_info row, so the table must hold a row.
		int point = int.Parse(value[0]["point"].ToString());

		db.Close();

		return point;
	}

	private bool SelectStageInfo()
	{
		db.Open(Constants.dbFilePath);
		
		bool clearFlg;
		string query = " select clearFlg"
			+ " from stage_info where stageNo = "
				+ SaveData.stageNo + ";";

		DataTable value = db.ExecuteQuery(query);

		// 0 means not cleared; any other value counts as cleared.
		if(int.Parse (value[0]["clearFlg"].ToString ()) == 0){
			clearFlg = false;
		} else {
			clearFlg = true;
		}

		db.Close();

		return clearFlg;
	}

	public void UpdatePlayerInfo()
	{	
		// Saves the combined total, so this run's points join the stored total.
		string query = "update player_info set " + " point = " + (fixedPoint + point) + ";";

		try{
			db.Open (Constants.dbFilePath);
			db.ExecuteNonQuery(query);
			db.Close ();
		}catch(System.Exception){
			if(db.IsConnectionOpen){
				db.Close ();
			}
		}
	}

	public void UpdateStageInfo()
	{	
		string query = "update stage_info set " + " clearFlg = 1 where " + " stageNo = " + SaveData.stageNo + ";";
		
		try{
			db.Open (Constants.dbFilePath);
			db.ExecuteNonQuery(query);
			db.Close ();
		}catch(System.Exception){
			if(db.IsConnectionOpen){
				db.Close ();
			}
		}
	}


	public void UpdateEnemyInfo()
	{	
		string tmpStr = string.Empty;
		int val = 0;
		// Builds a comma list of defeated enemy numbers; keys 3 and 7 give "3,7", and those rows
		// get smashFlg = 1.
		foreach(int e in Enemy.toubatsuType.Keys){
			if(val > 0){
				tmpStr += ",";
			}
			tmpStr += e.ToString ();
			val++;
		}

		string query = "update enemy_info set " + " smashFlg = 1 where " + " enemyNo in (" + tmpStr + ");";
		
		try{
			db.Open (Constants.dbFilePath);
			db.ExecuteNonQuery(query);
			db.Close ();
		}catch(System.Exception){
			if(db.IsConnectionOpen){
				db.Close ();
			}
		}
	}
}
