/*
 * Shows the ships on the base screen. Start reads every ship_info row, with the matching
 * owner_ship_info stats, into shipList, picks the entry whose number equals the static
 * selectShipNo, and sends it to the shipStatus object with UpdateShipStatus. ClickRight and
 * ClickLeft step through the list within its bounds and play the click sound if the sound
 * preference is on. Other code sets the static updateCoinFlg to have the coin label reread from
 * player_info in the next Update. ShipData_Kichi holds one row's values behind getters and
 * setters.
 */
using UnityEngine;
using System.Collections;

public class KichiMain : MonoBehaviour {

	// オブジェクト
	public GameObject shipStatus;
	public GameObject btRight;
	public GameObject btLeft;
	public UILabel lblShojiCoin;
	public AudioSource clickSE;

	// 出撃する船No
	public static int selectShipNo = 1;
	// 所持コイン更新フラグ
	public static bool updateCoinFlg = false;

	// 表示中の船
	private int nowShip;

	// 船リスト
	private ArrayList shipList;

	// コントローラー
	SqliteDatabase db = new SqliteDatabase();

	/*
	 * Use this for initialization
	 */
	void Start () {
		// 船情報選択
		shipList = new ArrayList();
		SelectShipInfo();

		// 出撃する船を表示
		nowShip = 0;
		// If no row has selectShipNo, nowShip stays 0 and the first ship is shown.
		for(int i=0; i<shipList.Count; i++){
			ShipData_Kichi ship = (ShipData_Kichi)shipList[i];
			if(ship.getShipNo() == selectShipNo){
				nowShip = i;
			}
		}
		UpdateShip();
		UpdateCoin();
	}

	/*
	 * Update is called once per frame
	 */
	void Update () {
		// コインを使ったら所持コインを更新
		if(updateCoinFlg){
			// The flag is cleared only after the label is reread, so one request gives one reread.
			UpdateCoin();
			updateCoinFlg = false;
		}
	}

	/*
	 * 右クリック(次の船)
	 */
	private void ClickRight(){
		nowShip++;
		// Clamped at the last ship. A click there re-shows the same ship and still plays the
		// sound, although UpdateShip hides btRight at that end.
		if(nowShip > shipList.Count - 1){
			nowShip = shipList.Count - 1;
		}
		UpdateShip();

		// With no saved "sound" value the default 1 applies, so sound is on.
		bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
		if (sound) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}

	/*
	 * 左クリック(前の船)
	 */
	private void ClickLeft(){
		nowShip--;
		if(nowShip < 0){
			nowShip = 0;
		}
		UpdateShip();

		bool sound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
		if (sound) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}

	/*
	 * 船表示更新処理
	 */
	private void UpdateShip(){
		ShipData_Kichi ship = (ShipData_Kichi)shipList[nowShip];
		// Whatever ship is shown becomes the one that sorties, since selectShipNo follows every
		// UpdateShip.
		selectShipNo = ship.getShipNo();

		// 矢印表示切替
		btLeft.SetActive(nowShip > 0);
		btRight.SetActive(nowShip < shipList.Count - 1);

		// ステータス表示
		shipStatus.SendMessage("UpdateShipStatus", ship);
	}

	/*
	 * 所持コイン更新処理
	 */
	private void UpdateCoin(){
		db.Open(Constants.dbFilePath);

		string sql = " select point from player_info;";
		DataTable dt = db.ExecuteQuery(sql);
		// Only the first row of player_info is read.
		lblShojiCoin.text = dt[0]["point"].ToString();

		db.Close();
	}

	/*
	 * 船情報選択
	 */
	private void SelectShipInfo(){
		db.Open(Constants.dbFilePath);

		// Lists every ship in ship_info, ordered by shipNo, joined with its owner_ship_info row
		// for name, image and stats.
		string sql = " select A.shipNo, B.shipNm, B.imgNm, A.needPoint, B.attack, B.attackLv, B.hp, B.hpLv, "
				   + " B.speed, B.speedLv, B.shotSpeed, B.shotSpeedLv "
				   + "   from ship_info A "
				   + "     left join owner_ship_info B on A.shipNo = B.shipNo "
				   + " order by A.shipNo;";
		DataTable dt = db.ExecuteQuery(sql);

		for (int i=0; i<dt.Rows.Count; i++){
			// 船情報作成
			ShipData_Kichi ship = new ShipData_Kichi();
			// Each column is read through ToString and then int.Parse, in the order Create takes
			// them.
			ship.Create(int.Parse(dt[i]["shipNo"].ToString()),
						dt[i]["shipNm"].ToString(),
						dt[i]["imgNm"].ToString(),
						int.Parse(dt[i]["needPoint"].ToString()),
						int.Parse(dt[i]["attack"].ToString()),
						int.Parse(dt[i]["attackLv"].ToString()),
						int.Parse(dt[i]["hp"].ToString()),
						int.Parse(dt[i]["hpLv"].ToString()),
						int.Parse(dt[i]["speed"].ToString()),
						int.Parse(dt[i]["speedLv"].ToString()),
						int.Parse(dt[i]["shotSpeed"].ToString()),
						int.Parse(dt[i]["shotSpeedLv"].ToString())
			);

			// リストへ追加
			shipList.Add(ship);
		}

		db.Close();
	}
}

/*
 * 基地用船情報
 */
public class ShipData_Kichi{

	/*
	 * メンバ変数
	 */
	private int shipNo;
	private string shipNm;
	private string imgNm;
	private int needPoint;
	private int attack;
	private int attackLv;
	private int hp;
	private int hpLv;
	private int speed;
	private int speedLv;
	private int shotSpeed;
	private int shotSpeedLv;

	/*
	 * アクセサ
	 */
	public ShipData_Kichi(){}

	public void Create(int pShipNo, string pShipNm, string pImgNm, int pNeedPoint, int pAttack, int pAttackLv,
					   int pHp, int pHpLv, int pSpeed, int pSpeedLv, int pShotSpeed, int pShotSpeedLv)
	{
		shipNo = pShipNo;
		shipNm = pShipNm;
		imgNm = pImgNm;
		needPoint = pNeedPoint;
		attack = pAttack;
		attackLv = pAttackLv;
		hp = pHp;
		hpLv = pHpLv;
		speed = pSpeed;
		speedLv = pSpeedLv;
		shotSpeed = pShotSpeed;
		shotSpeedLv = pShotSpeedLv;
	}

	public int getShipNo() {
		return this.shipNo;
	}

	public string getShipNm() {
		return this.shipNm;
	}

	public string getImgNm() {
		return this.imgNm;
	}

	public int getNeedPoint() {
		return this.needPoint;
	}

	public int getAttack() {
		return this.attack;
	}

	public void setAttack(int attack) {
		this.attack = attack;
	}

	public int getAttackLv() {
		return this.attackLv;
	}

	public void setAttackLv(int attackLv) {
		this.attackLv = attackLv;
	}

	public int getHp() {
		return this.hp;
	}

	public void setHp(int hp) {
		this.hp = hp;
	}

	public int getHpLv() {
		return this.hpLv;
	}

	public void setHpLv(int hpLv) {
		this.hpLv = hpLv;
	}

	public int getSpeed() {
		return this.speed;
	}

	public void setSpeed(int speed) {
		this.speed = speed;
	}

	public int getSpeedLv() {
		return this.speedLv;
	}

	public void setSpeedLv(int speedLv) {
		this.speedLv = speedLv;
	}

	public int getShotSpeed() {
		return this.shotSpeed;
	}

	public void setShotSpeed(int shotSpeed) {
		this.shotSpeed = shotSpeed;
	}

	public int getShotSpeedLv() {
		return this.shotSpeedLv;
	}

	public void setShotSpeedLv(int shotSpeedLv) {
		this.shotSpeedLv = shotSpeedLv;
	}
}
