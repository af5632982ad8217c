/*
 * Shows a start-up screen that makes sure the game's SQLite database file exists, upgrades its
 * data in steps, and then loads the menu scene. Start launches the checkDB coroutine, which copies
 * the bundled database into Constants.dbFilePath when no file is there and sets findDBFlg. Update
 * then runs once per frame as a state machine on the four flags: the 1.3 migration runs first,
 * then the 1.5 migration, and the menu loads only after both are marked done and updNowFlg is
 * clear. Which migration runs depends on the "DBVersion" key in PlayerPrefs, and each migration
 * writes the next version into that key when it finishes. Every SQL helper shares the single db
 * field and opens and closes it around one statement. Each helper catches its own exceptions, so
 * one failed statement does not stop the rest of a migration.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// On Android, the lower-case methods that take a string message are the popup callbacks that the
/// ad plugin is set up in Start and Update to raise; they only log, except the quit confirmation.
/// </summary>
public class Splash : MonoBehaviour
{
    /// <summary>
    /// Set by checkDB once a database file is known to be at Constants.dbFilePath. Update does no
    /// migration work while this is false.
    /// </summary>
    bool findDBFlg = false;

    //1.3での追加DBアップデート用---
    bool updDBFlg_ver1_3 = false;
    //-------------------------------

    //1.5での追加DBアップデート用---
    bool updDBFlg_ver1_5 = false;
    //-------------------------------

    bool updNowFlg = false;

    /// <summary>
    /// One connection object shared by every UpdateDB helper. Each helper opens it, runs one
    /// statement and closes it, and closes it again in its catch, so the next helper never finds it
    /// already open.
    /// </summary>
    SqliteDatabase db = new SqliteDatabase();

    void Start()
    {
        // Stops the screen from dimming or sleeping while the copy and migration steps run.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Started by name before the platform check, so the database check runs on every platform;
        // only the ad setup below is Android-only.
        StartCoroutine("checkDB");
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Both Java classes are reached through JNI; the current Android activity is read from the
        // Unity player class and handed to the plugin.
        AndroidJavaClass gf = new AndroidJavaClass(
            "jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin"
        );
        AndroidJavaClass player = new AndroidJavaClass(
            "com.unity3d.player.UnityPlayer"
        );
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>(
            "currentActivity"
        );
        // The plugin is activated with the activity before any ad call; the same call comes first
        // again in Update before the exit popup is requested.
        gf.CallStatic(
            "activateGF",
            activity,
            true,
            true,
            true
        );
        // Preloads the popup ad with the "Panel" argument, so it can appear while the database
        // work continues.
        gf.CallStatic(
            "loadPopupAd",
            activity,
            "Panel"
        );
    }

    /// <summary>
    /// Runs every frame. Each migration block sets its done flag either after finishing its work or
    /// when DBVersion shows the work is not needed, so a fully upgraded install passes both blocks
    /// in one frame and reaches SendMenuScene straight away.
    /// </summary>
    void Update()
    {
        //Android端末の場合のみ対象
        if (Application.platform == RuntimePlatform.Android)
        {
            //戻るボタンで終了確認広告を表示
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // A new Java class handle is made on each back-key press, because no handle from
                // Start is kept in a field.
                AndroidJavaClass gf = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
                AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>(
                "currentActivity"
                );
                gf.CallStatic(
                    "activateGF",
                    activity,
                    true,
                    true,
                    true
                );
                // Requests the exit-confirmation popup. If the user confirms,
                // didFinishGameFeatPopup saves and quits.
                gf.CallStatic("loadExitPopupAd", activity,
                    "Panel"
                );
                // Returning here skips the migration checks for this frame only; they run again on
                // the next frame.
                return;
            }
        }


        // GetInt returns the given default of 99 when the key has never been written. The 1.3
        // check below relies on this.
        Debug.Log("DBVersion:" + PlayerPrefs.GetInt("DBVersion", 99));

        //1.3でDB変更
        if (findDBFlg && !updDBFlg_ver1_3)
        {
            //バージョン記録がないのを判定に使用
            if (PlayerPrefs.GetInt("DBVersion", 99) == 99
                && !updNowFlg)
            {
                // The flag is set before the call so that no later frame starts the update again.
                // UpdateDB_ver1_3_Main runs synchronously and clears updNowFlg itself before it
                // returns.
                updNowFlg = true;
                UpdateDB_ver1_3_Main();
            }
            else
            {
                Debug.Log("1.3通過");
                // Reached when DBVersion already holds some stored value, for example the
                // Constants.LAST_DB_VERSION written by checkDB on a fresh copy, or after the 1.3
                // migration has written its version.
                updDBFlg_ver1_3 = true;
            }
        }

        //1.5でDB変更
        //1.4は飛ばす
        if (findDBFlg && updDBFlg_ver1_3 && !updDBFlg_ver1_5)
        {
            Debug.Log("updNowFlg = " + updNowFlg);
            // This GetInt has no default, so an absent key reads as 0. The 1.5 step runs only when
            // the stored version equals Constants.DB_VERSION_VER1_3.
            if (PlayerPrefs.GetInt("DBVersion") == Constants.DB_VERSION_VER1_3
                && !updNowFlg)
            {
                Debug.Log("updNowFlg -> true");
                // Set before the coroutine starts. On later frames this condition fails and the
                // else branch marks 1.5 as done, but the scene change below still waits, because
                // it also needs updNowFlg to be false.
                updNowFlg = true;
                // Started by name as a coroutine, because reading the stage text file may need to
                // yield on a WWW request. The coroutine clears updNowFlg only when every line of
                // that file parses.
                StartCoroutine("UpdateDB_ver1_5_Main");
            }
            else
            {
                // Also taken while the 1.5 coroutine is still running, because updNowFlg is true
                // then. Completion is therefore signalled by updNowFlg, not by this flag alone.
                updDBFlg_ver1_5 = true;
            }
        }

        //変更終わってれば次のシーンへ！
        if (!updNowFlg && findDBFlg && updDBFlg_ver1_3 && updDBFlg_ver1_5)
        {
            // Reached only after both migration flags are set and no migration is running. With
            // updNowFlg still false the condition stays true, so this call is repeated on every
            // frame until the level changes.
            SendMenuScene();
        }
    }

    //複数のGAME FEATコールバックを同時に受け取った場合に処理が正常に動作しない可能性があるため動画:インセンティブ広告コールバックとポップアップ:インストール&終了型、終了確認イベントが同時に発生しないように注意してください。
    //ポップアップ広告を表示しようとして見出し画像のダウンロードに失敗した時などに実行されます。
    //メソッドは処理終了時に呼ばれます。
    //Unity側でイベントにより特定の処理を実装する場合はSendMessageをこのメソッド内に記載してください。
    void failGameFeatPopupData(string msg)
    {
        Debug.Log("failGameFeatPopupData");
    }

    //広告の閉じるボタンを押した時に実行されます。
    //メソッドは処理終了時に呼ばれます。
    //Unity側でイベントにより特定の処理を実装する場合はSendMessageをこのメソッド内に記載してください。
    void didCloseGameFeatPopup(string msg)
    {
        Debug.Log("BBBdidCloseGameFeatPopup");
    }

    //広告画像を表示した時に実行されます。
    //メソッドは処理終了時に呼ばれます。
    //Unity側でイベントにより特定の処理を実装する場合はSendMessageをこのメソッド内に記載してください。
    void didShowGameFeatPopup(string msg)
    {
        Debug.Log("didShowGameFeatPopup");
    }

    //メソッドは処理終了時に呼ばれます。
    //Unity側でイベントにより特定の処理を実装する場合はSendMessageをこのメソッド内に記載してください。
    //ユーザーが終了を選択した時のみ呼ばれます。
    void didFinishGameFeatPopup(string msg)
    {
        Debug.Log("didFinishGameFeatPopup");
        // PlayerPrefs are written to disk before Application.Quit, so values set during this run
        // are kept.
        PlayerPrefs.Save();

        Application.Quit();
    }

    void SendMenuScene()
    {
        // These static fields are set before the level load, because static state stays in place
        // when Unity changes scenes.
        SaveData.initFlg = true;
        SaveData.initScene = Constants.SCENE.MENU;

        // Loads the menu by scene name, so a scene called "MenuScene" has to be in the build
        // settings.
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Coroutine that makes sure a writable database is at Constants.dbFilePath. When the file is
    /// missing, it copies the bundled CatBattleShip.db from StreamingAssets. Before it sets
    /// findDBFlg, it records Constants.LAST_DB_VERSION in DBVersion, so a freshly copied database
    /// is not taken for an old install that needs migrating.
    /// </summary>
    IEnumerator checkDB()
    {
        print(Constants.dbFilePath);

        // An existing file is kept as it is, so saved data survives, and any upgrade is left to
        // the version checks in Update.
        if (!File.Exists(Constants.dbFilePath))
        {
            string basefilePath = Path.Combine(Application.streamingAssetsPath, "CatBattleShip.db");
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android, StreamingAssets sits inside the package and its path is a URL
                // containing "://". System.IO cannot read it, so WWW is used to read it.
                if (basefilePath.Contains("://"))
                {
                    WWW www = new WWW(basefilePath);
                    yield return www;
                    File.WriteAllBytes(Constants.dbFilePath, www.bytes);
                    

                    findDBFlg = true;
                    // The version is stored with the flag, and Save is called at once, so a quit
                    // later on does not leave a copied file without its version record.
                    PlayerPrefs.SetInt("DBVersion", Constants.LAST_DB_VERSION);
                    PlayerPrefs.Save();

                    print("checkDB完了-新規");
                }
            }
            else
            {
                try
                {
                    // On other platforms the StreamingAssets path is a plain file path, so the
                    // file is copied directly with a byte read and write.
                    File.WriteAllBytes(Constants.dbFilePath, File.ReadAllBytes(basefilePath));


                    findDBFlg = true;
                    PlayerPrefs.SetInt("DBVersion", Constants.LAST_DB_VERSION);
                    PlayerPrefs.Save();
                }
                catch (System.Exception e)
                {
                    // If the copy fails, findDBFlg and DBVersion are left unchanged, so Update
                    // does no migration work and does not load the menu in this session.
                    print("MenuMain - checkDB : " + e.ToString());
                }

            }

        }
        else
        {
            // An existing file alone is enough to go on; DBVersion is left as stored so that
            // Update can decide which migrations still apply.
            findDBFlg = true;
            print("checkDB完了-作成済み");
        }
    }

    /// <summary>
    /// バージョン1.3での変更用
    /// </summary>
    void UpdateDB_ver1_3_Main()
    {
        //渡す予定の変数
        ArrayList shipNoArray = new ArrayList();
        // The four ArrayLists are parallel columns: the values at index i together form one row
        // (shipNo, statusType, level, new status) that is passed to UpdateDB_ver1_3_1. Every Add
        // below has to go to all four lists, or the rows shift out of line.
        ArrayList statusTypeArray = new ArrayList();
        ArrayList levelArray = new ArrayList();
        ArrayList updStatusArray = new ArrayList();

        //配置：図鑑　HPマジック
        shipNoArray.Add(1);
        statusTypeArray.Add(4);
        levelArray.Add(5);
        updStatusArray.Add(13);

        //武蔵　HPマジック
        shipNoArray.Add(1);
        statusTypeArray.Add(4);
        levelArray.Add(8);
        updStatusArray.Add(16);

        //武蔵　HPマジック
        shipNoArray.Add(1);
        statusTypeArray.Add(4);
        levelArray.Add(9);
        updStatusArray.Add(17);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(1);
        updStatusArray.Add(15);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(2);
        updStatusArray.Add(16);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(3);
        updStatusArray.Add(17);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(4);
        updStatusArray.Add(20);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(5);
        updStatusArray.Add(22);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(6);
        updStatusArray.Add(24);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(7);
        updStatusArray.Add(27);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(8);
        updStatusArray.Add(32);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(9);
        updStatusArray.Add(37);

        //インディ　HP
        shipNoArray.Add(2);
        statusTypeArray.Add(3);
        levelArray.Add(10);
        updStatusArray.Add(40);

        //インディ　弾速
        shipNoArray.Add(2);
        statusTypeArray.Add(4);
        levelArray.Add(9);
        updStatusArray.Add(29);

        //インディ　弾速
        shipNoArray.Add(2);
        statusTypeArray.Add(4);
        levelArray.Add(10);
        updStatusArray.Add(30);


        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(1);
        updStatusArray.Add(2200);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(2);
        updStatusArray.Add(2400);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(3);
        updStatusArray.Add(2600);


        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(4);
        updStatusArray.Add(2800);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(5);
        updStatusArray.Add(3000);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(6);
        updStatusArray.Add(3200);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(7);
        updStatusArray.Add(3400);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(8);
        updStatusArray.Add(3600);

        //ガル　HP
        shipNoArray.Add(3);
        statusTypeArray.Add(2);
        levelArray.Add(9);
        updStatusArray.Add(3800);


        //ガル　画像HP
        shipNoArray.Add(3);
        statusTypeArray.Add(4);
        levelArray.Add(1);
        updStatusArray.Add(17);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(1);
        updStatusArray.Add(31);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(2);
        updStatusArray.Add(32);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(3);
        updStatusArray.Add(33);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(4);
        updStatusArray.Add(34);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(5);
        updStatusArray.Add(35);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(6);
        updStatusArray.Add(36);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(7);
        updStatusArray.Add(37);

        //4番機　statusType:4
        shipNoArray.Add(4);
        statusTypeArray.Add(4);
        levelArray.Add(8);
        updStatusArray.Add(38);


        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(2);
        updStatusArray.Add(5500);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(3);
        updStatusArray.Add(6000);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(4);
        updStatusArray.Add(6500);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(5);
        updStatusArray.Add(7000);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(6);
        updStatusArray.Add(7600);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(7);
        updStatusArray.Add(8200);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(8);
        updStatusArray.Add(8800);

        //ドロン　HP
        shipNoArray.Add(5);
        statusTypeArray.Add(2);
        levelArray.Add(9);
        updStatusArray.Add(9400);

        // Each boxed int is turned back into a number with ToString and int.Parse. For example,
        // index 0 becomes UpdateDB_ver1_3_1(1, 4, 5, 13), which sets status to 13 for shipNo 1,
        // statusType 4, level 5.
        int count = shipNoArray.Count;
        for (int i = 0; i < count; i++)
        {
            UpdateDB_ver1_3_1(int.Parse(shipNoArray[i].ToString()),
            int.Parse(statusTypeArray[i].ToString()),
            int.Parse(levelArray[i].ToString()),
            int.Parse(updStatusArray[i].ToString()));
        }

        shipNoArray.Clear();
        shipNoArray = null;
        statusTypeArray.Clear();
        statusTypeArray = null;
        levelArray.Clear();
        levelArray = null;
        updStatusArray.Clear();
        updStatusArray = null;
        //-------------------------------------------------------------------

        //所有済み船の所有情報修正関連----------------------------------------
        ArrayList ownerShipNoArray = new ArrayList();
        // Second pass: for each (shipNo, statusType) pair, UpdateDB_ver1_3_2 copies the level
        // value for that ship's current level from sutatus_level into owner_ship_info. This pass
        // must run after the loop above, because it reads the status values that loop has just
        // written.
        ArrayList ownerStatusTypeArray = new ArrayList();

        ownerShipNoArray.Add(1);
        ownerStatusTypeArray.Add(4);

        ownerShipNoArray.Add(2);
        ownerStatusTypeArray.Add(3);

        ownerShipNoArray.Add(2);
        ownerStatusTypeArray.Add(4);

        ownerShipNoArray.Add(3);
        ownerStatusTypeArray.Add(2);

        ownerShipNoArray.Add(3);
        ownerStatusTypeArray.Add(4);

        ownerShipNoArray.Add(4);
        ownerStatusTypeArray.Add(4);

        ownerShipNoArray.Add(5);
        ownerStatusTypeArray.Add(2);


        count = ownerShipNoArray.Count;
        for (int i = 0; i < count; i++)
        {
            // For example, (2, 3) reads speedLv for ship 2. If that level is 4, the ship's speed
            // is set to the status of row (2, 3, 4), which the first pass set to 20.
            UpdateDB_ver1_3_2(int.Parse(ownerShipNoArray[i].ToString()),
            int.Parse(ownerStatusTypeArray[i].ToString()));
        }

        ownerShipNoArray.Clear();
        ownerShipNoArray = null;
        ownerStatusTypeArray.Clear();
        ownerStatusTypeArray = null;
        //---------------------------------------------------------------

        //企画書の数値に合わせる--------------------------------------
        ArrayList baseShipNoArray = new ArrayList();
        ArrayList baseStatusTypeArray = new ArrayList();
        ArrayList baseNowStatusArray = new ArrayList();

        // Third pass: each (shipNo, statusType, value) row sets a base column in ship_info.
        // UpdateDB_ver1_3_3 maps statusType 2 to baseHp and 4 to baseShotSpeed, so (3, 2, 2200)
        // sets baseHp to 2200 for ship 3.
        baseShipNoArray.Add(3);
        baseStatusTypeArray.Add(2);
        baseNowStatusArray.Add(2200);

        baseShipNoArray.Add(3);
        baseStatusTypeArray.Add(4);
        baseNowStatusArray.Add(17);

        baseShipNoArray.Add(4);
        baseStatusTypeArray.Add(4);
        baseNowStatusArray.Add(31);

        count = baseShipNoArray.Count;
        for (int i = 0; i < count; i++)
        {
            UpdateDB_ver1_3_3(int.Parse(baseShipNoArray[i].ToString()),
            int.Parse(baseStatusTypeArray[i].ToString()),
            int.Parse(baseNowStatusArray[i].ToString()));
        }

        baseShipNoArray.Clear();
        baseShipNoArray = null;
        baseStatusTypeArray.Clear();
        baseStatusTypeArray = null;
        baseNowStatusArray.Clear();
        baseNowStatusArray = null;
        //-------------------------------------------------------------------

        //1.3対応したというバージョンを指定する
        PlayerPrefs.SetInt("DBVersion", Constants.DB_VERSION_VER1_3);
        // The version is recorded no matter how the single statements went, because every helper
        // swallows its own exceptions. Writing Constants.DB_VERSION_VER1_3 is what lets the 1.5
        // check in Update run next.
        PlayerPrefs.Save();

        // Both flags are set here because the method is synchronous. The 1.5 block in Update can
        // therefore start in this same frame.
        updDBFlg_ver1_3 = true;
        updNowFlg = false;

        print("ver1.3登録完了");
    }

    /// <summary>
    ///  table：sutatus_level のみ使用宣言
    /// </summary>
    void UpdateDB_ver1_3_1(int shipNo, int statusType, int level, int updStatus)
    {
        // The values are ints put straight into the SQL text. The table name is spelled
        // "sutatus_level" in this query and in UpdateDB_ver1_3_2, while the log line below prints
        // "status_level".
        string query =
        " update sutatus_level " +
        "  set status = " + updStatus +
        "  where shipNo = " + shipNo +
        "    and statusType = " + statusType +
        "    and level = " + level + ";";

        try
        {
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);
            print("完了 table：status_level shipNo:" + shipNo + " statusType:" + statusType + " level:" + level);

            db.Close();
        }
        catch (System.Exception)
        {
            // The exception is swallowed and only the connection is closed, so the calling loop
            // goes on with the next row.
            if (db.IsConnectionOpen)
                db.Close();
        }
    }

    /// <summary>
    ///  table：owner_ship_info のみ使用宣言
    /// </summary>
    void UpdateDB_ver1_3_2(int shipNo, int sType)
    {
        // Stays 0 when no owner row exists or when sType is not 2, 3 or 4. The level-0 check below
        // then ends the method.
        int updLevel = 0;

        // First query: reads the player's owned-ship row to find that ship's current level for the
        // stat being migrated.
        string query =
        " select * from owner_ship_info " +
        " where shipNo = " + shipNo + ";";

        try
        {
            db.Open(Constants.dbFilePath);
            DataTable result = db.ExecuteQuery(query);
            // No owned row means the player does not own this ship, so there is nothing to
            // correct.
            if (result.Rows.Count == 0)
            {
                db.Close();
                return;
            }

            // Only the first returned row is read. statusType 2, 3 and 4 choose the hpLv, speedLv
            // and shotSpeedLv columns.
            if (sType == 2)
                updLevel = int.Parse(result[0]["hpLv"].ToString());
            else if (sType == 3)
                updLevel = int.Parse(result[0]["speedLv"].ToString());
            else if (sType == 4)
                updLevel = int.Parse(result[0]["shotSpeedLv"].ToString());
            
            db.Close();
        }
        catch (System.Exception)
        {
            // If the read failed while the connection was open, the method ends here. If the
            // connection was not open, execution falls through, and the level-0 check normally
            // stops it.
            if (db.IsConnectionOpen)
            {
                db.Close();
                return;
            }
        }

        //レベル0は飛ばす
        if (updLevel == 0)
            return;

        // Maps the same statusType to the value column that matches the level column read above: 2
        // to hp, 3 to speed, 4 to shotSpeed.
        string updColumnName = string.Empty;
        if (sType == 2)
            updColumnName = "hp";
        else if (sType == 3)
            updColumnName = "speed";
        else if (sType == 4)
            updColumnName = "shotSpeed";

        if (string.IsNullOrEmpty(updColumnName))
            return;

        // The scalar subquery takes the status at the owner's current level from the sutatus_level
        // table, so the owner's stat follows the values changed in the first pass.
        query =
        " update owner_ship_info " +
        " set " + updColumnName + " = (" +
        "    select status from sutatus_level " +
        "    where shipNo = " + shipNo +
        "      and statusType = " + sType +
        "      and level = " + updLevel + ")" +
        " where shipNo = " + shipNo + ";";

        try
        {
            // The connection is opened again for the update, because the read above closed it.
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);
            print("完了 table：owner_ship_info shipNo:" + shipNo + " statusType:" + sType);

            db.Close();
        }
        catch (System.Exception)
        {
            if (db.IsConnectionOpen)
                db.Close();
        }
    }


    /// <summary>
    /// table：ship_info のみ使用宣言
    /// </summary>
    void UpdateDB_ver1_3_3(int shipNo, int statusType, int updStatus)
    {
        // Builds the UPDATE in pieces. Any statusType other than 2 or 4 returns before the
        // database is touched.
        string query =
        " update ship_info ";

        if (statusType == 2)
            query += " set baseHp = " + updStatus + " ";
        else if (statusType == 4)
            query += " set baseShotSpeed = " + updStatus + " ";
        else
            return;

        // The WHERE clause is added last and matches only on shipNo.
        query += " where shipNo = " + shipNo + ";";


        try
        {
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);
            print("完了 table：ship_info shipNo:" + shipNo + " statusType:" + statusType);

            db.Close();
        }
        catch (System.Exception)
        {
            if (db.IsConnectionOpen)
                db.Close();
        }
    }

    //v1.5対応-------------------------------------------------------------
    IEnumerator UpdateDB_ver1_5_Main()
    {
        // Runs the 1.5 migration in four steps: add the dictionarySort column, update 22 existing
        // enemies, insert 6 new enemies, and apply stage changes read from a text file. The
        // version is recorded only if every line of the text file parses.
        print("はいった");
        // Only a failure to read or parse the stage text file sets this to false. Errors inside
        // the SQL helpers are swallowed and do not count.
        bool updResult = true;

        //DB作成
        UpdateDB_ver1_5_1();

        //入力値----
        ArrayList updDataArray_enemyNo = new ArrayList();
        ArrayList updDataArray_shotSpeed = new ArrayList();
        ArrayList updDataArray_shotKankaku = new ArrayList();
        ArrayList updDataArray_sortNo = new ArrayList();

        // Parallel lists: index i gives enemyNo, shotSpeed, shotKankaku and sortNo for one
        // enemy_info row. Enemies 1 to 22 are listed in order.
        updDataArray_enemyNo.Add(1);
        updDataArray_shotSpeed.Add(2);
        updDataArray_shotKankaku.Add(3);
        updDataArray_sortNo.Add(1);

        updDataArray_enemyNo.Add(2);
        updDataArray_shotSpeed.Add(1);
        updDataArray_shotKankaku.Add(2);
        updDataArray_sortNo.Add(2);

        updDataArray_enemyNo.Add(3);
        updDataArray_shotSpeed.Add(3);
        updDataArray_shotKankaku.Add(4);
        updDataArray_sortNo.Add(3);

        updDataArray_enemyNo.Add(4);
        updDataArray_shotSpeed.Add(3);
        updDataArray_shotKankaku.Add(6);
        updDataArray_sortNo.Add(4);

        updDataArray_enemyNo.Add(5);
        updDataArray_shotSpeed.Add(2);
        updDataArray_shotKankaku.Add(4);
        updDataArray_sortNo.Add(5);

        updDataArray_enemyNo.Add(6);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(8);
        updDataArray_sortNo.Add(6);

        updDataArray_enemyNo.Add(7);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(70);
        updDataArray_sortNo.Add(13);

        updDataArray_enemyNo.Add(8);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(70);
        updDataArray_sortNo.Add(14);

        updDataArray_enemyNo.Add(9);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(40);
        updDataArray_sortNo.Add(15);

        updDataArray_enemyNo.Add(10);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(50);
        updDataArray_sortNo.Add(16);

        updDataArray_enemyNo.Add(11);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(8);
        updDataArray_sortNo.Add(17);

        updDataArray_enemyNo.Add(12);
        updDataArray_shotSpeed.Add(3);
        updDataArray_shotKankaku.Add(8);
        updDataArray_sortNo.Add(18);

        updDataArray_enemyNo.Add(13);
        updDataArray_shotSpeed.Add(3);
        updDataArray_shotKankaku.Add(14);
        updDataArray_sortNo.Add(19);

        updDataArray_enemyNo.Add(14);
        updDataArray_shotSpeed.Add(3);
        updDataArray_shotKankaku.Add(16);
        updDataArray_sortNo.Add(20);

        updDataArray_enemyNo.Add(15);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(50);
        updDataArray_sortNo.Add(21);

        updDataArray_enemyNo.Add(16);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(70);
        updDataArray_sortNo.Add(22);

        updDataArray_enemyNo.Add(17);
        updDataArray_shotSpeed.Add(5);
        updDataArray_shotKankaku.Add(80);
        updDataArray_sortNo.Add(23);

        updDataArray_enemyNo.Add(18);
        updDataArray_shotSpeed.Add(5);
        updDataArray_shotKankaku.Add(80);
        updDataArray_sortNo.Add(24);

        updDataArray_enemyNo.Add(19);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(50);
        updDataArray_sortNo.Add(25);

        updDataArray_enemyNo.Add(20);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(70);
        updDataArray_sortNo.Add(26);

        updDataArray_enemyNo.Add(21);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(50);
        updDataArray_sortNo.Add(27);

        updDataArray_enemyNo.Add(22);
        updDataArray_shotSpeed.Add(4);
        updDataArray_shotKankaku.Add(70);
        updDataArray_sortNo.Add(28);


        //DB更新処理-----
        for (int i = 0; i < updDataArray_enemyNo.Count; i++)
        {
            // The helper takes its arguments in the order enemyNo, sortNo, shotSpeed, shotKankaku,
            // which differs from the order in which the lists are filled. For example, index 6
            // calls UpdateDB_ver1_5_2(7, 13, 4, 70).
            UpdateDB_ver1_5_2(
            int.Parse(updDataArray_enemyNo[i].ToString()),
            int.Parse(updDataArray_sortNo[i].ToString()),
            int.Parse(updDataArray_shotSpeed[i].ToString()),
            int.Parse(updDataArray_shotKankaku[i].ToString()));
        }

        //入力値の破棄
        updDataArray_enemyNo.Clear();
        updDataArray_enemyNo = null;
        updDataArray_sortNo.Clear();
        updDataArray_sortNo = null;
        updDataArray_shotSpeed.Clear();
        updDataArray_shotSpeed = null;
        updDataArray_shotKankaku.Clear();
        updDataArray_shotKankaku = null;

        //--------------------------登録処理

        //渡す予定の変数
        ArrayList insDataArray_enemyNo = new ArrayList();
        ArrayList insDataArray_enemyNm = new ArrayList();
        ArrayList insDataArray_imgNm = new ArrayList();
        ArrayList insDataArray_caption = new ArrayList();
        ArrayList insDataArray_tweet = new ArrayList();
        ArrayList insDataArray_point = new ArrayList();
        ArrayList insDataArray_attack = new ArrayList();
        ArrayList insDataArray_hp = new ArrayList();
        ArrayList insDataArray_speed = new ArrayList();
        ArrayList insDataArray_shotSpeed = new ArrayList();
        ArrayList insDataArray_shotKankaku = new ArrayList();
        ArrayList insDataArray_shotNum = new ArrayList();
        ArrayList insDataArray_datenFlg = new ArrayList();
        ArrayList insDataArray_smashFlg = new ArrayList();
        ArrayList insDataArray_dictionarySort = new ArrayList();

        // Fifteen parallel lists describe one new enemy_info row per index, for enemyNo 23 to 28.
        // The string values are passed through EscapeSql when the insert is built.
        insDataArray_enemyNo.Add(23);
        insDataArray_enemyNm.Add("neteko");
        insDataArray_imgNm.Add("zako7");
        insDataArray_caption.Add("cap23");
        insDataArray_tweet.Add("tweet23");
        insDataArray_point.Add(80);
        insDataArray_attack.Add(50);
        insDataArray_hp.Add(150);
        insDataArray_speed.Add(3);
        insDataArray_shotSpeed.Add(4);
        insDataArray_shotKankaku.Add(3);
        insDataArray_shotNum.Add(3);
        insDataArray_datenFlg.Add(0);
        insDataArray_smashFlg.Add(0);
        insDataArray_dictionarySort.Add(7);

        insDataArray_enemyNo.Add(24);
        insDataArray_enemyNm.Add("nekyuko");
        insDataArray_imgNm.Add("zako8");
        insDataArray_caption.Add("cap24");
        insDataArray_tweet.Add("tweet24");
        insDataArray_point.Add(90);
        insDataArray_attack.Add(40);
        insDataArray_hp.Add(300);
        insDataArray_speed.Add(2);
        insDataArray_shotSpeed.Add(3);
        insDataArray_shotKankaku.Add(100);
        insDataArray_shotNum.Add(1);
        insDataArray_datenFlg.Add(0);
        insDataArray_smashFlg.Add(0);
        insDataArray_dictionarySort.Add(8);

        insDataArray_enemyNo.Add(25);
        insDataArray_enemyNm.Add("neronko");
        insDataArray_imgNm.Add("zako9");
        insDataArray_caption.Add("cap25");
        insDataArray_tweet.Add("tweet25");
        insDataArray_point.Add(100);
        insDataArray_attack.Add(40);
        insDataArray_hp.Add(1000);
        insDataArray_speed.Add(4);
        insDataArray_shotSpeed.Add(3);
        insDataArray_shotKankaku.Add(4);
        insDataArray_shotNum.Add(1);
        insDataArray_datenFlg.Add(0);
        insDataArray_smashFlg.Add(0);
        insDataArray_dictionarySort.Add(9);

        insDataArray_enemyNo.Add(26);
        insDataArray_enemyNm.Add("dneteko");
        insDataArray_imgNm.Add("zako10");
        insDataArray_caption.Add("cap26");
        insDataArray_tweet.Add("tweet26");
        insDataArray_point.Add(130);
        insDataArray_attack.Add(80);
        insDataArray_hp.Add(200);
        insDataArray_speed.Add(6);
        insDataArray_shotSpeed.Add(6);
        insDataArray_shotKankaku.Add(6);
        insDataArray_shotNum.Add(3);
        insDataArray_datenFlg.Add(0);
        insDataArray_smashFlg.Add(0);
        insDataArray_dictionarySort.Add(10);

        insDataArray_enemyNo.Add(27);
        insDataArray_enemyNm.Add("dnekyuko");
        insDataArray_imgNm.Add("zako11");
        insDataArray_caption.Add("cap27");
        insDataArray_tweet.Add("tweet27");
        insDataArray_point.Add(140);
        insDataArray_attack.Add(50);
        insDataArray_hp.Add(600);
        insDataArray_speed.Add(4);
        insDataArray_shotSpeed.Add(4);
        insDataArray_shotKankaku.Add(200);
        insDataArray_shotNum.Add(1);
        insDataArray_datenFlg.Add(0);
        insDataArray_smashFlg.Add(0);
        insDataArray_dictionarySort.Add(11);

        insDataArray_enemyNo.Add(28);
        insDataArray_enemyNm.Add("dneronko");
        insDataArray_imgNm.Add("zako12");
        insDataArray_caption.Add("cap28");
        insDataArray_tweet.Add("tweet28");
        insDataArray_point.Add(150);
        insDataArray_attack.Add(50);
        insDataArray_hp.Add(1500);
        insDataArray_speed.Add(8);
        insDataArray_shotSpeed.Add(4);
        insDataArray_shotKankaku.Add(8);
        insDataArray_shotNum.Add(1);
        insDataArray_datenFlg.Add(0);
        insDataArray_smashFlg.Add(0);
        insDataArray_dictionarySort.Add(12);

        for (int i = 0; i < insDataArray_enemyNo.Count; i++)
        {
            // The argument order matches the positional VALUES list in UpdateDB_ver1_5_3, which
            // depends on the column order of enemy_info.
            UpdateDB_ver1_5_3(
            int.Parse(insDataArray_enemyNo[i].ToString()),
            insDataArray_enemyNm[i].ToString(),
            insDataArray_imgNm[i].ToString(),
            insDataArray_caption[i].ToString(),
            insDataArray_tweet[i].ToString(),
            int.Parse(insDataArray_point[i].ToString()),
            int.Parse(insDataArray_attack[i].ToString()),
            int.Parse(insDataArray_hp[i].ToString()),
            int.Parse(insDataArray_speed[i].ToString()),
            int.Parse(insDataArray_shotSpeed[i].ToString()),
            int.Parse(insDataArray_shotKankaku[i].ToString()),
            int.Parse(insDataArray_shotNum[i].ToString()),
            int.Parse(insDataArray_datenFlg[i].ToString()),
            int.Parse(insDataArray_smashFlg[i].ToString()),
            int.Parse(insDataArray_dictionarySort[i].ToString()));
        }

        insDataArray_enemyNo.Clear();
        insDataArray_enemyNo = null;
        insDataArray_enemyNm.Clear();
        insDataArray_enemyNm = null;
        insDataArray_imgNm.Clear();
        insDataArray_imgNm = null;
        insDataArray_caption.Clear();
        insDataArray_caption = null;
        insDataArray_tweet.Clear();
        insDataArray_tweet = null;
        insDataArray_point.Clear();
        insDataArray_point = null;
        insDataArray_attack.Clear();
        insDataArray_attack = null;
        insDataArray_hp.Clear();
        insDataArray_hp = null;
        insDataArray_speed.Clear();
        insDataArray_speed = null;
        insDataArray_shotSpeed.Clear();
        insDataArray_shotSpeed = null;
        insDataArray_shotKankaku.Clear();
        insDataArray_shotKankaku = null;
        insDataArray_shotNum.Clear();
        insDataArray_shotNum = null;
        insDataArray_datenFlg.Clear();
        insDataArray_datenFlg = null;
        insDataArray_smashFlg.Clear();
        insDataArray_smashFlg = null;
        insDataArray_dictionarySort.Clear();
        insDataArray_dictionarySort = null;


        //ステージ詳細のStreamingAssetsのテキストから読み込む
        string filePath = Path.Combine(Application.streamingAssetsPath, "stage_detail_1_5_upd.txt");

        // Each line of the file is expected to be "stageNo,showNo,enemyNo"; the values are applied
        // to stage_detail by UpdateDB_ver1_5_4.
        string updData = string.Empty;

        // As in checkDB, a path containing "://" cannot be read with System.IO, so the file is
        // fetched with WWW, and the coroutine yields until the fetch is done.
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            updData = www.text;
        }
        else
        {
            updData = File.ReadAllText(filePath);
        }

        try
        {
            // Lines are split on '\n' only. int.Parse allows trailing whitespace, so a '\r' left
            // at the end of a line still parses.
            string[] line = updData.Split('\n');
            for (int i = 0; i < line.Length; i++)
            {
                string[] datas = line[i].Split(',');
                // A line that does not give three integers throws in this call and jumps to the
                // catch. Lines before it stay applied, and lines after it are not processed.
                UpdateDB_ver1_5_4(
                    int.Parse(datas[0]),
                    int.Parse(datas[1]),
                    int.Parse(datas[2]));
            }

        }
        catch (System.Exception e)
        {
            // DBVersion and the flags are left unchanged here, so updNowFlg stays true and Update
            // does not move on to the menu.
            updResult = false;
            print("MenuMain - UpdateDB_ver1_5_Main : " + e.ToString());
        }

        if (updResult)
        {
            //1.5対応したというバージョンを指定する
            PlayerPrefs.SetInt("DBVersion", Constants.DB_VERSION_VER1_5);
            PlayerPrefs.Save();

            // Clearing updNowFlg is the signal that Update waits for before it calls
            // SendMenuScene.
            updDBFlg_ver1_5 = true;
            updNowFlg = false;

            print("ver1.5登録完了");
        }
    }

    /// <summary>
    /// Adds the dictionarySort column to enemy_info. It must run before UpdateDB_ver1_5_2 and
    /// UpdateDB_ver1_5_3, which write that column. If SQLite rejects the ALTER, for example because
    /// the column already exists, the exception is swallowed and the migration carries on.
    /// </summary>
    void UpdateDB_ver1_5_1()
    {
        string query =
        "ALTER TABLE enemy_info ADD COLUMN dictionarySort Integer;";

        try
        {
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);
            print("完了 table：enemy_info add:dictionarySort");

            db.Close();
        }
        catch (System.Exception)
        {
            if (db.IsConnectionOpen)
                db.Close();
        }
    }


    void UpdateDB_ver1_5_2(
    int enemyNo, int sortNo,
    int shotSp, int shotKan)
    {
        // Sets three columns of one enemy_info row, chosen by enemyNo. If no row matches, nothing
        // changes and no error is raised.
        string query =
            " update enemy_info " +
            " set dictionarySort = " + sortNo + "," +
            "     shotSpeed = " + shotSp + "," +
            "     shotKankaku = " + shotKan +
            " where enemyNo = " + enemyNo + ";";

        try
        {
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);
            print("完了 table：enemy_info add:dictionarySort");

            db.Close();
        }
        catch (System.Exception)
        {
            if (db.IsConnectionOpen)
                db.Close();
        }
    }


    /// <summary>
    /// Inserts one enemy_info row by position, with no column list, so the number and order of the
    /// values must match the table exactly. SQLite's ADD COLUMN appends dictionarySort at the end,
    /// which is why sortNo is the last value, after a NULL.
    /// </summary>
    void UpdateDB_ver1_5_3(
        int enemyNo, string enemyNm,
        string imgNm, string caption, string tweet,
        int point, int attack, int hp,
        int speed, int shotSpeed, int shotKankaku,
        int shotNum, int datenFlg, int smashFlg, int sortNo)
    {
        // The text fields are wrapped in single quotes after escaping, and the int fields go in
        // unquoted.
        string query =
        " insert into enemy_info " +
        " values( " +
        enemyNo + ", '" + EscapeSql(enemyNm) + "', '" + EscapeSql(imgNm) + "', '" +
        EscapeSql(caption) + "', '" + EscapeSql(tweet) + "', " + point + ", " +
        attack + ", " + hp + ", " + speed + ", " +
        shotSpeed + ", " + shotKankaku + ", " + shotNum + ", " +
        datenFlg + ", " + smashFlg + ", NULL, " + sortNo +
        ");";

        try
        {
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);
            print("完了 table：enemy_info insert:newEnemy " + enemyNo);

            db.Close();
        }
        catch (System.Exception)
        {
            if (db.IsConnectionOpen)
                db.Close();
        }
    }

    /// <summary>
    /// Makes a value safe to use inside a single-quoted SQL string literal by doubling each quote,
    /// so "a'b" becomes "a''b". A null input returns null, which string concatenation then adds as
    /// empty text.
    /// </summary>
    static string EscapeSql(string value)
    {
        if (value == null)
            return null;

        return value.Replace("'", "''");
    }

    void UpdateDB_ver1_5_4(
        int stageNo, int showNo, int enemyNo)
    {
        // Changes which enemy appears at one (stageNo, showNo) position in stage_detail. If no row
        // matches, nothing changes.
        string query =
        " update stage_detail " +
        "  set enemyNo = " + enemyNo +
        "  where stageNo = " + stageNo +
        "    and showNo = " + showNo + ";";

        try
        {
            db.Open(Constants.dbFilePath);
            db.ExecuteNonQuery(query);

            db.Close();
        }
        catch (System.Exception)
        {
            if (db.IsConnectionOpen)
                db.Close();
        }
    }
}
