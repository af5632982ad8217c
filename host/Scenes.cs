// ホスト: Unity のシーンの代わり。各スクリプトが探すか、フィールドで結ぶオブジェクトだけを置く。
// オブジェクトは結ぶフィールドの名前(共有するものは1つ)。窓は閉じた状態で始まる。描画はしない。
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Engine.Load calls Build while building is set, and AwakeTree does nothing in that state. So Bind
/// fills every script field by reflection before any Awake runs, and Start only comes in the next
/// Engine.Frame.
/// </summary>
public static class Scenes
{
	public const string Splash = "SplashScene";

	// 名前で共有するオブジェクト(pnlWindowCollider、clickSE など)
	static Dictionary<string, GameObject> shared;

	// 閉じた状態で作った窓と画像(show が開いているものを出す)
	public static readonly List<GameObject> closed = new List<GameObject>();

	public static void Build(string name)
	{
		// Cleared for each scene, so a shared name never reuses an object built for a previous
		// scene.
		shared = new Dictionary<string, GameObject>();
		closed.Clear();
		// Any other name builds nothing and leaves an empty scene.
		if (name == Splash) BuildSplash();
		else if (name == "MenuScene") BuildMenu();
		else if (name == "GameScene") BuildGame();
	}

	static void BuildSplash()
	{
		Obj("Constants").AddComponent<Constants>();
		Obj("SaveData").AddComponent<SaveData>();
		Obj("Panel").AddComponent<Splash>();
	}

	static void BuildMenu()
	{
		// These names become single objects. Every later Bind field with one of these names gets
		// the same object, e.g. MenuMain, KichiMain and StageSelect all play one clickSE, and one
		// pnlWindowCollider serves the menu, ShipStatus and the dictionary.
		Share("clickSE", "bgm", "successSE", "pnlWindowCollider");
		// Hidden, but not added to closed, so show never lists it.
		shared["pnlWindowCollider"].SetActive(false);

		MenuMain menu = Obj("Camera").AddComponent<MenuMain>();
		menu.gameObject.AddComponent<GoogleIABEventListener>();
		// A null parent makes these top-level objects named after the fields.
		Bind(menu, null, "debugLbl", "lblShikiryoku", "lblRecovTime", "btSound", "btKichi", "btDic", "clickSE", "bgm", "pnlWindowCollider",
			"storeWindow", "errMsgWindow", "stageSelectWindow", "kichiPanel", "DicPanel", "admob_obj");
		// These values are in place before MenuMain.Start, which first runs in the frame after
		// Load.
		menu.lblShikiryoku.text = "9";
		menu.lblRecovTime.text = "00:00";
		menu.btKichi.enabled = false;
		menu.btKichi.GetComponent<UISprite>().spriteName = "kiti2";
		menu.btDic.GetComponent<UISprite>().spriteName = "zukan1";
		// Must come after the Bind above: these children are created under menu.storeWindow, which
		// is null until that Bind sets it.
		Bind(menu, menu.storeWindow, "lblStoreRecovTime", "btBuy");
		Bind(menu, menu.errMsgWindow, "errTextLabel");
		// Windows are closed only after their children are bound. Window also adds an Animation
		// and records the object in closed.
		Window(menu.storeWindow);
		Window(menu.errMsgWindow);

		// ステージ選択
		StageSelect stage = menu.stageSelectWindow.AddComponent<StageSelect>();
		Bind(stage, stage.gameObject, "btRight", "btLeft", "spBoss", "lblStageNm", "clickSE");
		stage.spBoss.AddComponent<UISprite>();
		Window(menu.stageSelectWindow);

		// 基地
		KichiMain kichi = menu.kichiPanel.AddComponent<KichiMain>();
		Bind(kichi, kichi.gameObject, "shipStatus", "btRight", "btLeft", "lblShojiCoin", "clickSE");
		// KichiMain.UpdateShip sends UpdateShipStatus to this object, so the ShipStatus script
		// must sit on it.
		ShipStatus status = kichi.shipStatus.AddComponent<ShipStatus>();
		// Because pnlWindowCollider, bgm, successSE and clickSE are shared, ShipStatus gets the
		// menu's objects for them, not new children.
		Bind(status, status.gameObject, "lblShipName", "lblNeedCoin", "spShipImg", "spCoin", "pnlWindowCollider", "coinBusokuWindow", "kyokaFinWindow",
			"lblKaryokuLv", "lblTairyokuLv", "lblSokuryokuLv", "lblShasokuLv", "lblKaryokuSt", "lblTairyokuSt", "lblSokuryokuSt", "lblShasokuSt",
			"lblKaryokuCoin", "lblTairyokuCoin", "lblSokuryokuCoin", "lblShasokuCoin", "spKaryokuCoin", "spTairyokuCoin", "spSokuryokuCoin", "spShasokuCoin",
			"btShutsugeki", "btKenzou", "btKaryokuKyoka", "btTairyokuKyoka", "btSokuryokuKyoka", "btShasokuKyoka", "bgm", "successSE", "clickSE");
		Window(status.coinBusokuWindow);
		Window(status.kyokaFinWindow);

		// 図鑑
		DictionaryMain dic = menu.DicPanel.AddComponent<DictionaryMain>();
		Bind(dic, dic.gameObject, "sprite01", "sprite02", "sprite03", "sprite04", "sprite05", "sprite06", "sprite07", "sprite08",
			"btRight", "btLeft", "detailWindow", "pnlWindowCollider", "lblCompRate", "lblPage", "clickSE");
		Bind(dic, dic.detailWindow, "spEnemy", "lblEnemyNm", "lblCaption", "lblCoin");
		// Each dictionary icon gets both components, so lookups of either type on an icon find
		// one.
		foreach (GameObject icon in new[] { dic.sprite01, dic.sprite02, dic.sprite03, dic.sprite04, dic.sprite05, dic.sprite06, dic.sprite07, dic.sprite08 })
		{
			icon.AddComponent<UIImageButton>();
			icon.AddComponent<UISprite>();
		}
		Window(dic.detailWindow);
		// Hidden without Window, so the panel has no Animation and show does not list it.
		menu.DicPanel.SetActive(false);

		// 広告
		menu.admob_obj.AddComponent<ShowAds_Click>();
		menu.admob_obj.SetActive(false);
		Bind(Obj("ShowAds_Osusume").AddComponent<ShowAds_Osusume>(), null, "clickSE");
		Obj("ShowAds_GameFeat").AddComponent<ShowAds_GameFeat>();
	}

	static void BuildGame()
	{
		// pnlKakutokuCoin is shared by GameMain and Player, and starts hidden.
		Share("bgm1", "bgm2", "clickSE", "toubatsuSE", "gameOverSE", "pnlKakutokuCoin");
		shared["pnlKakutokuCoin"].SetActive(false);
		Obj("Anchor");

		// プレハブ
		GameObject bullet = Collider(Obj("bullet"), 1f, 1f, Constants.TAG_PLAYER_BULLET);
		bullet.AddComponent<Bullet>();
		GameObject enemyBullet = Collider(Obj("enemyBullet"), 1f, 1f, Constants.TAG_ENEMY_BULLET);
		enemyBullet.AddComponent<Enemy_Bullet>();
		GameObject smoke = Obj("smoke");
		smoke.AddComponent<Smoke>();
		GameObject bomb = Obj("bomb");
		bomb.AddComponent<AudioSource>().enabled = false;
		GameObject point = Obj("point");
		point.AddComponent<AddPoint>();
		point.AddComponent<UILabel>();
		// The point prefab's fade ends by sending FinishedTween to the point object itself, after
		// the tween's duration.
		TweenAlpha fade = point.AddComponent<TweenAlpha>();
		fade.to = 0f;
		fade.eventReceiver = point;
		fade.callWhenFinished = "FinishedTween";
		GameObject hadou = Hadou("hadou", Constants.TAG_PLAYER_HADOU);
		GameObject enemyHadou = Hadou("enemyHadou", Constants.TAG_ENEMY_HADOU);
		// The zako prefab points at the enemyBullet, bomb, point and enemyHadou prefabs.
		// Engine.Instantiate only remaps references inside the copied object, so each spawned zako
		// still points at these same prefabs.
		GameObject zako = EnemyObj("zako", Constants.ZAKO_IMG_SIZE_X, Constants.ZAKO_IMG_SIZE_Y, enemyBullet, bomb, point, enemyHadou);
		foreach (GameObject prefab in new[] { bullet, enemyBullet, smoke, bomb, point, hadou, enemyHadou, zako }) Engine.Prefab(prefab);

		GameMain main = Obj("Camera").AddComponent<GameMain>();
		Bind(main, null, "clearSprite", "pnlKakutokuCoin", "pauseWindow", "howtoWindow", "tutorialWindow", "pointLabel", "bgm1", "bgm2", "toubatsuSE", "clickSE");
		Bind(main, main.pnlKakutokuCoin, "lblKakutokuCoin");
		// Registered after the Bind above, so Player's Bind of lblKakutokuCoin gets this very
		// label and not a second object.
		shared["lblKakutokuCoin"] = main.lblKakutokuCoin.gameObject;
		Bind(main, main.tutorialWindow, "tutorialSprite", "btRight", "btLeft");
		Bind(main.howtoWindow.AddComponent<HowtoWindow>(), main.howtoWindow, "howtoSprite");
		Window(main.clearSprite);
		Window(main.howtoWindow);
		Window(main.tutorialWindow);
		// The pause window is hidden and listed in closed like the others, but without an
		// Animation.
		main.pauseWindow.SetActive(false);
		closed.Add(main.pauseWindow);

		Enemy enemy = Obj("Enemy").AddComponent<Enemy>();
		enemy.zakoPrefab = zako;
		Bind(enemy, null, "toubatsuGauge", "toubatsuLabel", "bgm1", "bgm2");
		// The boss is never passed to Engine.Prefab, so it stays in the scene, inactive, at x =
		// 630 until it is activated.
		enemy.bossObj = EnemyObj("bossObj", Constants.BOSS_IMG_SIZE_X, Constants.BOSS_IMG_SIZE_Y, enemyBullet, bomb, point, enemyHadou);
		enemy.bossObj.transform.position = new Vector3(630f, 0f, 0f);
		enemy.bossObj.SetActive(false);

		Player player = Collider(Obj("Player"), Constants.PLAYER_IMG_SIXE_X, Constants.PLAYER_IMG_SIXE_Y, "Untagged").AddComponent<Player>();
		player.transform.position = new Vector3(Constants.playerStartPosX, 0f, 0f);
		Bind(player, player.gameObject, "hpLabel", "playerSprite", "tettaiSprite", "pnlKakutokuCoin", "lblKakutokuCoin", "bgm1", "bgm2", "gameOverSE");
		Window(player.tettaiSprite);
		player.bulletPrefab = bullet;
		player.smokePrefab = smoke;
		player.bombPrefab = bomb;

		HadouTrriger trigger = Obj("HadouTrriger").AddComponent<HadouTrriger>();
		Bind(trigger, trigger.gameObject, "spHadou", "lblHadouTime");
		trigger.player = player.gameObject;
		trigger.hadouPrefab = hadou;
		Obj("InputMove").AddComponent<InputMove>().playerObj = player.gameObject;
	}

	// 雑魚とボス: HPラベル、アニメーションするスプライト、ボスの登場画像
	static GameObject EnemyObj(string name, float sizeX, float sizeY, GameObject bullet, GameObject bomb, GameObject point, GameObject hadou)
	{
		// Both zako and boss get a box of their image size, with the HP label, the animated sprite
		// and the closed boss entry image as children.
		Enemy_Obj enemy = Collider(Obj(name), sizeX, sizeY, "Untagged").AddComponent<Enemy_Obj>();
		Bind(enemy, enemy.gameObject, "hpLabel", "charaSprite", "bossEntSprite");
		enemy.charaSprite.gameObject.AddComponent<UISpriteAnimation>();
		Window(enemy.bossEntSprite);
		enemy.bulletPrefab = bullet;
		enemy.bombPrefab = bomb;
		enemy.pointPrefab = point;
		enemy.hadouPrefab = hadou;
		return enemy.gameObject;
	}

	// 波動砲: 画面の幅の光線
	static GameObject Hadou(string name, string tag)
	{
		// The beam's box is DISP_X wide and 100 high, with a hidden spHadouShot child.
		HadouShot shot = Collider(Obj(name), Constants.DISP_X, 100f, tag).AddComponent<HadouShot>();
		shot.spHadouShot = Obj("spHadouShot", shot.gameObject);
		shot.spHadouShot.SetActive(false);
		return shot.gameObject;
	}

	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static void Share(params string[] names)
	{
		foreach (string name in names) shared[name] = Obj(name);
	}

	static GameObject Collider(GameObject go, float sizeX, float sizeY, string tag)
	{
		// Overlap in Engine scales this size by localScale and compares only x and y, so the z
		// size of 1 has no effect there.
		go.AddComponent<BoxCollider>().size = new Vector3(sizeX, sizeY, 1f);
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Adds an Animation, hides the object and records it in closed, which show uses to list open
	/// windows.
	/// </summary>
	static void Window(GameObject go)
	{
		go.AddComponent<Animation>();
		go.SetActive(false);
		closed.Add(go);
	}

	// フィールドの名前のオブジェクトを作り(共有するものはそれを使い)、フィールドの型のコンポーネントを付けて結ぶ
	static void Bind(Component script, GameObject parent, params string[] fields)
	{
		foreach (string name in fields)
		{
			// Names must match public instance fields of the script's type exactly.
			FieldInfo f = script.GetType().GetField(name);
			// A shared object keeps its own place at the root, whatever parent is given.
			if (!shared.TryGetValue(name, out GameObject go)) go = Obj(name, parent);
			object value = go;
			// A field of type UIImageButton also gives its object a UISprite, so
			// GetComponent<UISprite> on that button finds one.
			if (f.FieldType == typeof(UIImageButton)) go.AddComponent<UISprite>();
			if (f.FieldType != typeof(GameObject))
			{
				// An existing component is reused before a new one is added. For example, a shared
				// bgm bound as AudioSource by several scripts ends up with a single AudioSource.
				value = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(f.FieldType).Invoke(go, null)
					?? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(go, null);
			}
			f.SetValue(script, value);
		}
	}
}
