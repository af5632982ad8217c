/*
 * Static formulas that turn stat values into fire intervals, shot power and per-frame speed.
 */
using UnityEngine;

public class Common : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/* 弾発射間隔計算メソッド
	 * 引数で指定される射速からplayerの次弾発射待ち時間を計算する。
	 */
	
	public static float CalcBulletRepeatTime(float shasoku){
		// shasoku 20 gives 0.5 / 0.5 = 1 s; shasoku 0 gives about 1.67 s.
		return 0.5f / (0.3f + shasoku / 100f);
	}
	
	/* 敵の弾発射間隔計算メソッド
	 * CalcBulletRepeatTimeと比べ射速が低い場合に発射までの時間が長くなるようにしています。
	 */
	
	public static float CalcBulletRepeatTime_Enemy(float shasoku){
		// shasoku 15 gives 0.5 / 0.2 = 2.5 s.
		return 0.5f / (0.1f + shasoku / 150f);
	}
	
	public static int CalcBulletPower(float karyoku, float shasoku){
		// karyoku 10 and shasoku 5 give 12.5 * 1.2 = 15.
		return Mathf.FloorToInt((karyoku + shasoku * 0.5f) * 1.2f);
	}
	
	/* 敵および弾の移動スピード計算メソッド
	 * 引数で指定された速力から、次のフレームでの敵もしくは弾のスピードを返す。
	 */
	
	public static float CalcSpeed_Player(float sokuryoku){
		return sokuryoku * 0.2f / 2f;
	}
	public static float CalcSpeed(float sokuryoku){
		return sokuryoku * 0.2f;
	}
}
