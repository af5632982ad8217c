using UnityEngine;

public class SaveData : MonoBehaviour
{

	/// <summary>
	/// Static fields hand the chosen ship, stage and target scene across scene loads.
	/// </summary>
	public static int shipNo = 0;
	public static int stageNo;
	public static bool initFlg = false;
	public static Constants.SCENE initScene;
	
	void Awake () {
		//破棄しない設定
		DontDestroyOnLoad (this);
		
	}


	// Use this for initialization
	void Start ()
	{
		//初期値
		initFlg = false;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
