/*
 * Holds one stage row's enemy settings, filled once by Create and read through getter/setter
 * pairs. Create turns each int flag into a bool, where any nonzero value means true. It keeps
 * hadouWaitTime only for enemies whose datenFlg is set.
 */
using UnityEngine;

public class Enemy_Data{
	
	// 番号ラベル
	private int showNo;	
	private int enemyNo;
	private string name;
	private string imgName;
	private int point;			// 獲得金
	private int karyoku;		// 火力
	private int tairyoku;		// 耐力
	private int sokuryoku;		// 速力
	private int shasoku;		// 射速
	private int shotKankaku;	// 射撃間隔
	private int shotNum;		// 撃ち出し数
	/// <summary>
	/// Seconds of GameMain.gameTime after which Enemy spawns this entry.
	/// </summary>
	private float showTime;		// 登場時間
	/// <summary>
	/// Enemy passes in the database value minus 50.
	/// </summary>
	private float startY;		// 登場位置Y座標
	/// <summary>
	/// Enemy never spawns a boss entry on its normal timeline and uses the last loaded entry as the
	/// boss.
	/// </summary>
	private bool bossFlg;		// ボス属性：１
	private bool datenFlg;		// 堕天使属性：１
	/// <summary>
	/// Filled from the smashFlg column in Enemy's query.
	/// </summary>
	private bool gekihaFlg;		// 撃破属性
	
	private int hadouWaitTime;	// 撃破弾を発射するまでの待ち時間
	
	
	public void Create(
			int pShowNo, int pEnemyNo, string pName, string pImgName, int pPoint, int pKaryoku, int pTairyoku,
			int pSokuryoku, int pShasoku, int pShotKankaku, int pShotNum, float pShowTime, float pStartY,  int pBossFlg,
			int pDatenFlg, int pGekihaFlg, int pHadouWaitTime){
		
		this.showNo 		= pShowNo;
		this.enemyNo 		= pEnemyNo;
		this.name 			= pName;
		this.imgName 		= pImgName;
		this.point 			= pPoint;
		this.karyoku 		= pKaryoku;
		this.tairyoku 		= pTairyoku;
		this.sokuryoku 		= pSokuryoku;
		this.shasoku 		= pShasoku;
		this.shotKankaku 	= pShotKankaku;
		this.shotNum 		= pShotNum;
		this.showTime 		= pShowTime;
		// 敵の初期位置
		this.startY 		= pStartY;
		// Flags are compared with 0 only, so 2 or -1 also count as set.
		if(pBossFlg == 0){
			this.bossFlg	= false;
		}else{
			this.bossFlg	= true;
		}
		if(pDatenFlg == 0){
			this.datenFlg	= false;
		}else{
			this.datenFlg	= true;
		}
		if(pGekihaFlg == 0){
			this.gekihaFlg = false;
		}else{
			this.gekihaFlg = true;
		}
		// Without datenFlg the previous value is kept, which is 0 on a new object.
		if(this.datenFlg){
			this.hadouWaitTime   = pHadouWaitTime;
		}
	}

	public int getShowNo() {
		return showNo;
	}
	public void setShowNo(int showNo) {
		this.showNo = showNo;
	}
	
	public int getEnemyNo(){
		return enemyNo;
	}
	
	public void setEnemyNo(int enemyNo){
		this.enemyNo = enemyNo;
	}
	public string getName(){
		return name;
	}
	
	public void setName(string name){
		this.name = name;
	}
	// 画像名プロパティ
	public string getImgName(){
		return imgName;
	}
	public void setImgName(string imgName){
		this.imgName = imgName;
	}
	// 獲得金プロパティ
	public int getPoint(){
		return point;
	}
	public void setPoint(int point){
		this.point = point;
	}
	// 火力プロパティ
	public int getKaryoku(){
		return karyoku;
	}
	public void setKaryoku(int karyoku){
		this.karyoku = karyoku;
	}
	// 耐力プロパティ
	public int getTairyoku(){
		return tairyoku;
	}
	public void setTairyoku(int tairyoku){
		this.tairyoku = tairyoku;
	}
	// 速力プロパティ
	public int getSokuryoku(){
		return sokuryoku;
	}
	public void setSokuryoku(int sokuryoku){
		this.sokuryoku = sokuryoku;
	}
	// 射速プロパティ
	public int getShasoku(){
		return shasoku;
	}
	public void setShasoku(int shasoku){
		this.shasoku = shasoku;
	}
	// 撃ち出し数プロパティ
	public int getShotNum(){
		return shotNum;
	}
	public void setShotNum(int shotNum){
		this.shotNum = shotNum;
	}
	// 登場時間プロパティ
	public float getShowTime(){
		// Compared with GameMain.gameTime in Enemy.Update; entries are released in list order, so
		// a later entry with an earlier time waits behind the one before it.
		return showTime;
	}
	public void setShowTime(float showTime){
		this.showTime = showTime;
	}
	// 登場Y位置プロパティ
	public float getStartY(){
		return startY;
	}
	public void setStartY(float startY){
		this.startY = startY;
	}
	// ボスフラグプロパティ
	public bool getBossFlg(){
		// True makes Enemy.Update stop its spawn loop and makes GetNextEnemyData return null.
		return bossFlg;
	}
	public void setBossFlg(bool bossFlg){
		this.bossFlg = bossFlg;
	}
	// 堕天使フラグプロパティ
	public bool getDatenFlg(){
		return datenFlg;
	}
	public void setDatenFlg(bool datenFlg){
		this.datenFlg = datenFlg;
	}
	// 撃破フラグプロパティ
	public bool getGekihaFlg(){
		return gekihaFlg;
	}
	public void setGekihaFlg(bool gekihaFlg){
		this.gekihaFlg = gekihaFlg;
	}
	// 射撃間隔プロパティ
	public int getShotKankaku(){
		return shotKankaku;
	}
	public void setShotKankaku(int shotKankaku){
		this.shotKankaku = shotKankaku;
	}
	// 待ち時間プロパティ
	public int getHadouWaitTime(){
		// Returns 0 unless it was set through Create with datenFlg or through the setter.
		return hadouWaitTime;
	}
	public void setHadouWaitTime(int hadouWaitTime){
		this.hadouWaitTime = hadouWaitTime;
	}
}
