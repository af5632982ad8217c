// SNS 投稿プラグインの代役: 投稿をログに出す。
using UnityEngine;

public static class SocialConector
{
	public enum ServiceType { Twitter }

	public static void PostMessage(ServiceType type, string message, string url)
	{
		Debug.Log("SocialConector " + type + ": " + message + " " + url);
	}
}
