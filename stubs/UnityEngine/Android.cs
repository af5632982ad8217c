// Android の Java プラグイン呼び出しの代役。Java VM はないので呼び出しをログに出す。
// GameFeat のポップアップ(loadPopupAd、loadExitPopupAd)は閉じられたものとして、
// 最後の引数で指定されたオブジェクトへ didCloseGameFeatPopup("") を送る。
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public override string ToString()
		{
			return className;
		}

		/// <summary>
		/// Only logs here, unlike Unity's AndroidJavaObject.Call, which invokes the Java method.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJava " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Call(methodName, args);
			if (methodName == "loadPopupAd" || methodName == "loadExitPopupAd")
				GameObject.Find((string)args.Last())?.SendMessage("didCloseGameFeatPopup", "");
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}
	}
}
