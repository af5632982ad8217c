/*
 * A hadou beam that lasts about 3.1 s. It attaches under "Anchor", shows its sprite after 0.15 s,
 * and follows rootObj's Y every frame. For enemy shots, X is recomputed as -(480 - rootObj x).
 */
using UnityEngine;

public class HadouShot : MonoBehaviour
{
	public GameObject spHadouShot;

	// 破動砲を打ったものを設定
	public GameObject rootObj;

	public int power;

	// プレイヤー側のときtrue／敵側falseに設定
	public bool playerFlg;
	
	void  Start ()
	{
		GameObject anchorObj = GameObject.Find ("Anchor");
		gameObject.transform.parent = anchorObj.transform;
		transform.localPosition = transform.position;
		transform.localScale = new Vector3 (1f, 1f
			, 1f);
		Invoke ("ShotStart", 0.15f);
		Invoke ("ShotFinished", 3.1f);
	}

	// Update is called once per frame
	void  Update ()
	{
		Vector3 pos = gameObject.transform.localPosition;

		float xPos;

		if(playerFlg){
			xPos = pos.x;
		}else{
			xPos = -(480f - rootObj.transform.localPosition.x);
		}

		float yPos = rootObj.transform.localPosition.y;


		Vector3 newPos = new Vector3(xPos, yPos, pos.z);
		gameObject.transform.localPosition = newPos;
	}

	private void ShotStart()
	{
		spHadouShot.SetActive (true);
	}

	private void ShotFinished()
	{
		Destroy (gameObject);
	}
}
