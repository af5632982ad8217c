/*
 * Drives an enemy catalogue screen. InitDictionary loads every row of enemy_info, in
 * dictionarySort order, into enemyList, counts the rows flagged as defeated and sets up paging.
 * UpdatePage then fills the eight icon slots for the current page: a defeated enemy shows its own
 * icon, any other entry shows a placeholder, and slots past the end are hidden. The arrow handlers
 * move nowPage and redraw. The icon handlers turn page and slot into an index into enemyList, open
 * a detail window for defeated entries and store that index for the share button. EnemyData_Dic
 * holds one row, and its display texts come from Constants arrays indexed by enemy number.
 */
using UnityEngine;
using System.Collections;

public class DictionaryMain : MonoBehaviour {

	// オブジェクト
	public GameObject sprite01;
	public GameObject sprite02;
	public GameObject sprite03;
	public GameObject sprite04;
	public GameObject sprite05;
	public GameObject sprite06;
	public GameObject sprite07;
	public GameObject sprite08;
    public GameObject btRight;
    public GameObject btLeft;
	public GameObject detailWindow;
	public GameObject pnlWindowCollider;
	public UILabel lblCompRate;
	public UILabel lblPage;
	public UISprite spEnemy;
	public UILabel lblEnemyNm;
	public UILabel lblCaption;
	public UILabel lblCoin;
	public AudioSource clickSE;

	// カウント
	private int maxEnemyCnt;
	/// <summary>
	/// smashEnemyCnt and maxEnemyCnt are set by SelectEnemyInfo and feed the completion percentage.
	/// nowPage is 1-based, and the arrow handlers keep it within 1..maxPage.
	/// </summary>
	private int smashEnemyCnt;
	private int maxPage;
	private int nowPage;
    private int nowShowDetailNo;
	/// <summary>
	/// Index into enemyList of the entry picked in OpenEnemyDetailWindow. ClickTweet reads it, and
	/// CloseEnemyDetailWindow sets it to -1.
	/// </summary>
	private int selectEnemyNo;

	// オブジェクトリスト
	private ArrayList spriteObjList;
	
	// 敵リスト
	private ArrayList enemyList;

	// コントローラー
	SqliteDatabase db = new SqliteDatabase();

	/*
     * Use this for initialization
     */
    void Start () {
	
	}
	
	/*
     * Update is called once per frame
     */
    void Update () {
	
	}

	/*
	 * 初期処理
	 */
	private void InitDictionary(){
		// オブジェクトリスト設定
		if(spriteObjList == null){
			// Built only once. The order of the eight slots is the slot index that each
			// ClickIconNN handler passes and the order in which UpdatePage fills them.
			spriteObjList = new ArrayList();
			spriteObjList.Add(sprite01);
			spriteObjList.Add(sprite02);
			spriteObjList.Add(sprite03);
			spriteObjList.Add(sprite04);
			spriteObjList.Add(sprite05);
			spriteObjList.Add(sprite06);
			spriteObjList.Add(sprite07);
			spriteObjList.Add(sprite08);
		}

		// 敵リスト設定
		if(enemyList != null){
			enemyList.Clear();
		}
		// A fresh list is made on each init, so reopening the screen reloads every row instead of
		// appending duplicates.
		enemyList = new ArrayList();
		
		// 敵情報選択
		SelectEnemyInfo();
		
		// 次への矢印表示
		nowPage = 1;
		// The float cast keeps a partial last page. For example, 20 enemies at 8 icons per page
		// gives CeilToInt(2.5) = 3 pages.
		maxPage = Mathf.CeilToInt((float)maxEnemyCnt / Constants.DICTIONARY_ICON_MAX);
        nowShowDetailNo = -1;
        
        // Page 1 has no previous page, so only the right arrow starts visible.
        btLeft.SetActive(false);
        btRight.SetActive(true);

        UpdatePage();
	}

	/*
	 * ページ更新処理
	 */
	private void UpdatePage(){
		// ページ目先頭
		int offset = (nowPage - 1) * Constants.DICTIONARY_ICON_MAX;
		
		// 収集率、ページ数
		lblCompRate.text = Mathf.FloorToInt((float)smashEnemyCnt / maxEnemyCnt * 100) + "%";
		// The completion percentage is floored. For example, 7 defeated of 20 gives
		// FloorToInt(35.0) = 35%.
		lblPage.text = nowPage + " / " + maxPage;
		
		// スプライト更新処理
		for(int i=0; i<spriteObjList.Count; i++){
			// スプライト取得
			GameObject tmpSprite = (GameObject)spriteObjList[i];
			
			// 画像ボタンオブジェクト取得
			UIImageButton tmpScr = tmpSprite.GetComponent<UIImageButton>();
			
			// offset moves one entry per slot from the first index of the page. For example, page
			// 2 with 8 per page covers entries 8 to 15, and on the last page any slot whose offset
			// reaches maxEnemyCnt is hidden.
			if(offset < maxEnemyCnt){
				// 表示
				tmpSprite.SetActive(true);
				
				// 画像名取得（撃墜済み判定）
				EnemyData_Dic enemy =(EnemyData_Dic)enemyList[offset];
				if(enemy.getSmashFlg() == true){
					// 撃墜済み

					// スプライト変更
					UISprite normalSp = tmpScr.GetComponentInChildren<UISprite>();
					// Both the visible child sprite and all four button state names are set, so
					// the slot shows the new image at once and keeps it on hover, press or
					// disable.
					normalSp.spriteName = "i-" + enemy.getImgNm();
					
					// スプライト設定
					tmpScr.normalSprite = "i-" + enemy.getImgNm();
					tmpScr.hoverSprite = "i-" + enemy.getImgNm();
					tmpScr.pressedSprite = "i-" + enemy.getImgNm();
					tmpScr.disabledSprite = "i-" + enemy.getImgNm();
				}else{
					// 未撃墜

					// スプライト変更
					UISprite normalSp = tmpScr.GetComponentInChildren<UISprite>();
					// Undefeated entries get the same placeholder in every state, so no
					// interaction shows the enemy image.
					normalSp.spriteName = "i-nazo-150";
					
					// スプライト設定
					tmpScr.normalSprite = "i-nazo-150";
					tmpScr.hoverSprite = "i-nazo-150";
					tmpScr.pressedSprite = "i-nazo-150";
					tmpScr.disabledSprite = "i-nazo-150";
				}
			}else{
				// 非表示
				tmpSprite.SetActive(false);
			}
			offset++;
		}
	}

    /*
	 * 右クリック(次のページ)
	 */
    private void ClickRight(){
		// ページ更新
		nowPage++;
		// Clamped so that extra clicks on the last page stay there. The right arrow is hidden once
		// the last page is reached.
		if(nowPage > maxPage){
			nowPage = maxPage;
		}

        // 矢印表示切替
        btLeft.SetActive(true);
        if(nowPage == maxPage)
        {
            btRight.SetActive(false);
        }

		// ページ更新処理へ
		UpdatePage();

        // A missing sound preference counts as on, because the default is 1.
        bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        if (sound) {
            clickSE.PlayOneShot(clickSE.clip);
        }
    }

	/*
	 * 左クリック（前のページ）
	 */
	private void ClickLeft(){
		// ページ更新
		nowPage--;
		if(nowPage < 1){
			nowPage = 1;
		}

        // 矢印表示切替
        btRight.SetActive(true);
		// The left arrow hides on page 1, and the right arrow is always shown again after going
		// back.
		if(nowPage == 1)
        {
            btLeft.SetActive(false);
        }
		
		// ページ更新処理へ
		UpdatePage();

        bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        if (sound) {
            clickSE.PlayOneShot(clickSE.clip);
        }
    }
	
	/*
	 * アイコン選択１
	 */
	private void ClickIcon01(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(0);
	}
	
	/*
	 * アイコン選択２
	 */
	private void ClickIcon02(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(1);
	}
	
	/*
	 * アイコン選択３
	 */
	private void ClickIcon03(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(2);
	}
	
	/*
	 * アイコン選択４
	 */
	private void ClickIcon04(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(3);
	}

	/*
	 * アイコン選択５
	 */
	private void ClickIcon05(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(4);
	}

	/*
	 * アイコン選択６
	 */
	private void ClickIcon06(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(5);
	}

	/*
	 * アイコン選択７
	 */
	private void ClickIcon07(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(6);
	}

	/*
	 * アイコン選択８
	 */
	private void ClickIcon08(){
		// 敵詳細ウィンドウ開く
		OpenEnemyDetailWindow(7);
	}

	/*
	 * ツイートボタン選択
	 */
	private void ClickTweet(){
		// Uses the index saved by OpenEnemyDetailWindow, so it depends on the detail window having
		// been opened for a defeated entry.
		EnemyData_Dic enemy = (EnemyData_Dic)enemyList[selectEnemyNo];
		string tweetStr = Constants.TWETTER_STR + enemy.getTweet();
		SocialConector.PostMessage(SocialConector.ServiceType.Twitter, tweetStr ,"http://www.app.example/android/index.html");

        bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        if (sound) {
            clickSE.PlayOneShot(clickSE.clip);
        }
    }

	/*
	 * 敵詳細ウィンドウ表示切替
	 */
	private void OpenEnemyDetailWindow(int iconNo){

		// 選択敵番クリックしたアイコンの位置＋ページ数により決定
		selectEnemyNo = ( (nowPage - 1) * Constants.DICTIONARY_ICON_MAX ) + iconNo;
		// The entry index is (page - 1) times icons per page plus the slot. For example, page 2,
		// slot 3 and 8 per page gives entry 11.
		EnemyData_Dic enemy = (EnemyData_Dic)enemyList[selectEnemyNo];

		// 撃墜していなければ処理しない
		if(enemy.getSmashFlg() == false){
			// Undefeated entries open no window and play no sound, but selectEnemyNo has already
			// been updated.
			return;
		}
		nowShowDetailNo = enemy.getEnemyNo();

        // 詳細画面更新
        spEnemy.spriteName = "m-" + enemy.getImgNm();
        lblEnemyNm.text = enemy.getEnemyNm().ToString();
        lblCaption.text = enemy.getCaption().ToString();
        lblCoin.text = enemy.getPoint().ToString();

		// 詳細ウィンドウ表示
		pnlWindowCollider.SetActive(true);
		// The collider panel is turned on together with the window, and CloseEnemyDetailWindow
		// turns both off again.
		detailWindow.SetActive(true);
		Animation anime = detailWindow.GetComponent<Animation>();
		anime.Play();

        bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        if (sound) {
            clickSE.PlayOneShot(clickSE.clip);
        }
    }

	/*
	 * 敵詳細ウィンドウ表示閉じる
	 */
	private void CloseEnemyDetailWindow(){

		// 詳細ウィンドウ非表示
		pnlWindowCollider.SetActive(false);
		detailWindow.SetActive(false);
        nowShowDetailNo = -1;
        selectEnemyNo = -1;

        bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        if (sound) {
            clickSE.PlayOneShot(clickSE.clip);
        }
    }

	/*
	 * 敵情報選択
	 */
	private void SelectEnemyInfo(){
		// The sort order of the query fixes the catalogue order, and so decides which page and
		// slot each enemy lands on.
		db.Open(Constants.dbFilePath);
		
		// 敵情報取得
		string sql = " select enemyNo, enemyNm, imgNm, caption, tweet, point, smashFlg from enemy_info order by dictionarySort;";
		DataTable dtEnemy = db.ExecuteQuery(sql);
		
		// 敵情報カウント初期化
		int row = 0;
		int smashCnt = 0;
		
		for (int i=0; i<dtEnemy.Rows.Count; i++){

			// 敵情報作成
			EnemyData_Dic enemy = new EnemyData_Dic();
            // enemyNo, point and smashFlg go through ToString and int.Parse, so a non-numeric
            // value throws. An entry counts as defeated only when smashFlg equals 1.
            enemy.Create(int.Parse(dtEnemy[i]["enemyNo"].ToString()),
                         dtEnemy[i]["enemyNm"].ToString(),
                         dtEnemy[i]["imgNm"].ToString(),
                         dtEnemy[i]["caption"].ToString(),
                         dtEnemy[i]["tweet"].ToString(),
                         int.Parse(dtEnemy[i]["point"].ToString()),
                         int.Parse(dtEnemy[i]["smashFlg"].ToString()) == 1 ? true : false
            );
			
			// リストへ追加
			enemyList.Add(enemy);
			
			row++;
			if(enemy.getSmashFlg() == true){
				smashCnt++;
			}
		}
		
		// 敵情報、撃墜済数設定
		maxEnemyCnt = row;
		// row ends equal to the number of rows read, and so equals the length of enemyList.
		smashEnemyCnt = smashCnt;
		
		db.Close();
	}
}

/*
 * 辞書用敵情報
 */
public class EnemyData_Dic{
	
	/*
     * メンバ変数
     */
    private int enemyNo;
	private string enemyNm;
	private string imgNm;
	private string caption;
	private string tweet;
	private int point;
	private bool smashFlg;
	
	/*
     * アクセサ
     */
	public EnemyData_Dic(){}
	
	/// <summary>
	/// The passed name, caption and tweet are not stored. Those three texts are read from Constants
	/// arrays at enemyNo - 1, so enemy numbers are 1-based and must fall within those arrays.
	/// </summary>
	public void Create(int pEnemyNo, string pEnemyNm, string pImgNm, string pCaption, string pTweet, int pPoint, bool pSmashFlg)
	{
        enemyNo = pEnemyNo;
        enemyNm = Constants.ENEMY_NAME_STRING[enemyNo-1];
		imgNm = pImgNm;
        caption = Constants.CAPTION_STRING[enemyNo-1];
        tweet = Constants.TWEET_STRING[enemyNo-1];
		point = pPoint;
		smashFlg = pSmashFlg;
	}
    public int getEnemyNo() {
        return this.enemyNo;
    }

    public void setEnemyNo(int enemyNo) {
        this.enemyNo = enemyNo;
    }

    public string getEnemyNm() {
        return this.enemyNm;
    }

    public void setEnemyNm(string enemyNm) {
        this.enemyNm = enemyNm;
    }

    public string getImgNm() {
        return this.imgNm;
    }

    public void setImgNm(string imgNm) {
        this.imgNm = imgNm;
    }

    public string getCaption() {
        return this.caption;
    }

    public void setCaption(string caption) {
        this.caption = caption;
    }

    public string getTweet() {
        return this.tweet;
    }

    public void setTweet(string tweet) {
        this.tweet = tweet;
    }

    public int getPoint() {
        return this.point;
    }

    public void setPoint(int point) {
        this.point = point;
    }

    public bool getSmashFlg() {
        return this.smashFlg;
    }

    public void setSmashFlg(bool smashFlg) {
        this.smashFlg = smashFlg;
    }
}
