using UnityEngine;
using System.Collections.ObjectModel;
using System;

public class Constants : MonoBehaviour {

	public const int FPS = 60;
	public const double PI = 3.1415926535f;

	public enum GAME_MODE{
		INIT,
		HOWTO,
		START,
		BATTLE,
		BOSS_ENT,
		PAUSE,
		CLEAR,
		GAMEOVER
	}

	public enum SCENE{
		MENU,
		GAME
	}
	
	public const int DISP_X = 960;
	public const int DISP_Y = 640;

	public const int MAX_STAGE_NO = 80;
	public const string TWETTER_STR = "大砲撃ちまくりだニャ～「出撃！ネコ戦艦」";
	public const string TWETTER_URL_ANDROID = "http://apps.example/android/index.html";
	public const string TWETTER_URL_IPHONE = "http://apps.example/apple/index.html";

	public const float AD_BUNNER_SIZE_Y	= 50.0f;
	public const float BASE_BOTTOM_BT_POS_Y = 163.5f;	

	// ヘッダのサイズ
	public const float HEADER_SIZE_Y = 100.0f;
	
	public static readonly ReadOnlyCollection<float> enemyStartPosY = Array.AsReadOnly(new []{ -50.0f,  55.0f, -145.0f, 120.0f, -220.0f }); 
	
	public static readonly ReadOnlyCollection<string> ENEMY_NAME_STRING = Array.AsReadOnly(new []{
		"ネギョコ",
		"ネカチコ",
		"ネトビコ",
		"黒ネギョコ",
		"黒ネカチコ",
		"黒ネトビコ",
		"ウリニャル",
		"ゼルニャル",
		"イスラニャル",
		"コカビニャル",
		"堕天ウリニャル",
		"堕天ゼルニャル",
		"堕天イスラニャル",
		"堕天コカビニャル",
		"ガブリニャル",
		"ネプチュニャル",
		"ドラグニャル",
		"クラケニャル",
		"堕天ガブリニャル",
		"堕天ネプチュニャル",
		"堕天ドラグニャル",
		"堕天クラケニャル",
		"ネテコ",
		"ネキュコ",
		"ネロンコ",
		"ダークネテコ",
		"ダークネキュコ",
		"ダークネロンコ"
	
	});
	
	public static readonly ReadOnlyCollection<string> CAPTION_STRING = Array.AsReadOnly(new []{
		"腕をあげて威嚇してくるぞ！",
		"どっしり構えて安定感がある",
		"前傾姿勢で早いぞ！",
		"腕を下げようか悩んでいる。",
		"実は無気力なだけ。",
		"羽は白いままです。",
		"第1のネコ天使、力もち。",
		"第2のネコ天使、下半身は口です。",
		"第3のネコ天使、手が沢山あって便利。",
		"第4のネコ天使、瞑想が趣味。",
		"第1のネコ堕天使、日焼けした訳じゃないよ。",
		"第2のネコ堕天使、口が悪くなりました。",
		"第3のネコ堕天使、手くせが悪くなりました。",
		"第4のネコ堕天使、瞑想に集中出来ず妄想します。",
		"第5のネコ天使、どれが手か足か自分でも分かりません。",
		"第6のネコ天使、魚って訳じゃないんだからね！",
		"第7のネコ天使、ドラゴンよりゴカイとかの方が親近感があります。",
		"第8のネコ天使、タコなのかイカなのかネコなのか謎です。",
		"第5のネコ堕天使、手か足かなんてどうでもいいと思います。",
		"第6のネコ堕天使、実は泳げません。",
		"第7のネコ堕天使、魚によくついばまれます。",
		"第8のネコ堕天使、吾輩はネコでありタコでありイカである。",
		"ウニじゃないよ！",
		"ラッパがスキです！",
		"クネクネするぞ！",
		"ウニじゃないってば！",
		"実はオンチです！",
		"ウネウネするぞ！"
	});
	
	public static readonly ReadOnlyCollection<string> TWEET_STRING = Array.AsReadOnly(new []{
		"ネギョコ撃破！！",
		"ネカチコ撃破！！",
		"ネトビコ撃破！！",
		"黒ネギョコ撃破！！",
		"黒ネカチコ撃破！！",
		"黒ネトビコ撃破！！",
		"第1のネコ天使ウリニャル撃破！！",
		"第2のネコ天使ゼルニャル撃破！！",
		"第3のネコ天使イスラニャル撃破！！",
		"第4のネコ天使コカビニャル撃破！！",
		"第1のネコ堕天使ウリニャル撃破！！",
		"第2のネコ堕天使ゼルニャル撃破！！",
		"第3のネコ堕天使イスラニャル撃破！！",
		"第4のネコ堕天使コカビニャル撃破！！",
		"第5のネコ天使ガブリニャル撃破！！",
		"第6のネコ天使ネプチュニャル撃破！！",
		"第7のネコ天使ドラグニャル撃破！！",
		"第8のネコ天使クラケニャル撃破！！",
		"第5のネコ堕天使ガブリニャル撃破！！",
		"第6のネコ堕天使ネプチュニャル撃破！！",
		"第7のネコ堕天使ドラグニャル撃破！！",
		"第8のネコ堕天使クラケニャル撃破！！",
		"ネテコ撃破！！",
		"ネキュコ撃破！！",
		"ネロンコ撃破！！",
		"ダークネテコ撃破！！",
		"ダークネキュコ撃破！！",
		"ダークネロンコ撃破！！"
	});

	public const string androidPublicKey	= "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
	public const string androidProductKey	= "shikiryoku";
	public const string iOSProductKey		= "com.example.shikizenkai";

	public const int MAX_SHIKIRYOKU			= 9;

	public const int RECOV_SHIKI_TIME = 30;
	
	public const float startMoveTime = 1.0f;
	
	public const float PLAYER_IMG_SIZE_X = 260;	
	// プレイヤー
	public const float playerStartPosX = -630.0f;	// プレイヤースタート地点X座標
	public const float playerConstPosX = -320.0f;	// プレイヤー定位置X座標
	
	// 弾の発生点(レベル1)
	public const float PLAYER_BULLET_1_1_Y	= 0.0f;
	
	// 弾の発生点(レベル2)
	public const float PLAYER_BULLET_2_1_Y	= 1.0f * 20.0f;
	public const float PLAYER_BULLET_2_2_Y	= -1.0f * 20.0f;
	
	// 弾の発生点(レベル3)
	public const float PLAYER_BULLET_3_1_Y	= 2.0f * 20.0f;
	public const float PLAYER_BULLET_3_2_Y	= 0.0f;
	public const float PLAYER_BULLET_3_3_Y	= -2.0f * 20.0f;
	
	// プレイヤー画像サイズ(横長)
	public const float PLAYER_IMG_SIXE_X = 260;
	// プレイヤー画像サイズ(縦長)
	public const float PLAYER_IMG_SIXE_Y = 170;

	public const string TAG_PLAYER_BULLET = "PlayerBullet";
	public const string TAG_ENEMY_BULLET = "EnemyBullet";
	public const string TAG_PLAYER_HADOU = "PlayerHadou";
	public const string TAG_ENEMY_HADOU = "EnemyHadou";

	public const string TOUBATSU_LABEL_TEXT = "討伐率：";
	
	public const int DICTIONARY_ICON_MAX = 8;
	
	public const float HADOU_TIMER_MAX = 30;
	
	public const int MAX_PAGE_TUTORIAL	= 7;
	public const int SUCCESS_SE_TIME	= 8;
	
	public const int DB_VERSION_VER1_3	= 2;
	public const int LAST_DB_VERSION	= 3;
	public const int DB_VERSION_VER1_5	= 3;

	public const string SAVE_SOUND_VOLUME = "sound";
	
	public enum ENEMY_MODE{
		START,
		BATTLE,
		DEAD
	}
	
	public enum PLAYER_DIR{
		UP,
		DOWN,
		STOP
	}
	
	public const int SOUND_ON = 1;
	public const int SOUND_OFF = 0;
	
	public const string ADSTIR_ANDROID = "YOUR_ADSTIR_MEDIA_ID";
	public const string GAMEFEAT_ANDROID = "YOUR_GAMEFEAT_ANDROID_ID";
	public const string GAMEFEAT_IOS = "YOUR_GAMEFEAT_IOS_ID";
	
	public const int MAX_STATUS_LEVEL = 10;
	
	public const float ZAKO_IMG_SIZE_X = 150;
	public const float ZAKO_IMG_SIZE_Y = 140;
        
	public const float BOSS_IMG_SIZE_X = 350f;
	public const float BOSS_IMG_SIZE_Y = 280f;
        
	public const float enemyStartPosX = DISP_X / 2 + ZAKO_IMG_SIZE_X;	// 敵スタート地点X座標
	public const float enemyConstPosX = DISP_X / 4;	// 敵定位置X座標
	
	public const float ENEMY_ADD_START_POINT = 50.0f;
	
	public const float haba = 130.0f;
	
	// 弾の発生点(レベル1)
	public const float ENEMY_BULLET_1_1_Y	=  0.0f;
	
	// 弾の発生点(レベル2)
	public const float ENEMY_BULLET_2_1_Y	=  1.0f * 20.0f;
	public const float ENEMY_BULLET_2_2_Y	= -1.0f * 20.0f;
	
	// 弾の発生点(レベル3)
	public const float ENEMY_BULLET_3_1_Y	=  2.0f * 20.0f + 40.0f;
	public const float ENEMY_BULLET_3_2_Y	=  2.0f * 20.0f - 40.0f;
	public const float ENEMY_BULLET_3_3_Y	= -2.0f * 20.0f - 40.0f;
	
	// 弾の発生点(レベル4)
	public const float ENEMY_BULLET_4_1_Y	=  3.0f * 20.0f + 30.0f;
	public const float ENEMY_BULLET_4_2_Y	=  1.0f * 20.0f + 25.0f;
	public const float ENEMY_BULLET_4_3_Y	= -1.0f * 20.0f - 25.0f;
	public const float ENEMY_BULLET_4_4_Y	= -3.0f * 20.0f - 30.0f;
	
	public static string dbFilePath;
	// Use this for initialization
	void Start () {
#if UNITY_EDITOR
		dbFilePath = Application.persistentDataPath + "/" + "CatBattleShip.db";
#elif UNITY_ANDROID
		dbFilePath = Application.persistentDataPath + "/" + "CatBattleShip.db";
#elif UNITY_IPHONE
		dbFilePath = Application.persistentDataPath + "/" + "CatBattleShip.db";
#endif
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
