/*
 * Plain holder for one stage row: number, name, type, needShiki, boss number, boss image name and
 * clear flag. Create fills every field in one step, and the getters and setters read them back.
 */
using UnityEngine;

public class StageData {

	// ステージNo
	private int stageNo;
	
	// ステージ名
	private string stageNm;
	
	// ステージ種別 0:演習, 1:敵艦隊
	private int stageType;

	// 必要指令書
	private int needShiki;
	
	// ボス艦番号
	private int bossNo;

	// ボス艦画像名
	private string bossImgNm;
	
	// クリアフラグ
	private bool clearFlg = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// StageSelect passes -1 for bossNo and null for bossImgNm when those columns come back null,
	/// which UpdateLabel reads as "no boss".
	/// </summary>
	public void Create (int pStageNo, string pStageNm, int pStageType, int pNeedShiki, int pBossNo, string pBossImgNm, bool pClearFlg) {
		
		stageNo = pStageNo;
		stageNm = pStageNm;
		stageType = pStageType;
		needShiki = pNeedShiki;
		bossNo = pBossNo;
		bossImgNm = pBossImgNm;
		clearFlg = pClearFlg;
	}

	public int getStageNo() {
		return	stageNo;
	}

	public void setStageNo (int stageNo) {
		this.stageNo = stageNo;
	}
	
	public string getStageNm() {
		return	stageNm;
	}
	
	public void setStageNm (string stageNm) {
		this.stageNm = stageNm;
	}
	

	public int getNeedShiki() {
		return	needShiki;
	}

	
	public void setNeedShiki (int needShiki) {
		this.needShiki = needShiki;
	}
	
	public int getBossNo() {
		return	bossNo;
	}

	public void setBossNo (int bossNo) {
		this.bossNo = bossNo;
	}
	
	public string getBossImgNm() {
		return	bossImgNm;
	}

	public void setBossImgNm (string bossImgNm) {
		this.bossImgNm = bossImgNm;
	}

	public bool getClearFlg() {
		return	clearFlg;
	}
	
	public void setClearFlg (bool clearFlg) {
		this.clearFlg = clearFlg;
	}
}
