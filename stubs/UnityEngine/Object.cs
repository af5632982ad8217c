// Unity エンジンの代役: オブジェクト、コンポーネント、トランスフォーム、MonoBehaviour。
// 描画はしない。フレームの進行は Engine.cs が行う。
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate((GameObject)original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here, while Unity sets the copy's rotation. The
			// cast also throws for anything but a GameObject, while Unity can clone a component
			// too.
			return Engine.Instantiate((GameObject)original, position);
		}

		// 有効なオブジェクトのコンポーネントを作られた順に返す
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		// フレームの終わりに破棄する
		public static void Destroy(Object obj)
		{
			Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool active = true;
		internal bool keep;
		internal bool inScene;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Register(this);
		}

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.AwakeTree(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (inScene && activeInHierarchy && !Engine.building) Engine.Awake(c as MonoBehaviour);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		// 自分を先に、次に有効な子を探す
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
				if (child.gameObject.active) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value)) received = true;
			// A missing receiver only writes a plain log line here, while Unity's default for
			// SendMessage logs it as an error.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		// 有効なオブジェクトだけを名前で探す
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
	}

	// position と localPosition は同じ値(ワールドのスケールはない)
	public class Transform : Component
	{
		internal Vector3 pos;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 position { get { return pos; } set { pos = value; } }
		public Vector3 localPosition { get { return pos; } set { pos = value; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, name = methodName, at = Engine.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, name = methodName, at = Engine.time + time, repeat = repeatRate });
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Exists(i => i.target == this && i.name == methodName);
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => i.target == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.target == this && i.name == methodName);
		}

		/// <summary>
		/// Nothing is returned here, while Unity's StartCoroutine gives back a Coroutine handle.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			Engine.StartCoroutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
