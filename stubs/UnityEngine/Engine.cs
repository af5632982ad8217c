// Unity エンジンの代役: フレームの進行。1フレームは 1/60 秒。
// Start → 接触(OnTriggerEnter/Stay) → Update → Invoke → コルーチン → 破棄 → シーン読み込み。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		// シーンを組み立てる(ホストが設定する)
		public static Action<string> sceneBuilder;
		public static bool ended;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static float time;
		internal static int frameCount;
		internal static bool building;
		internal static string pendingLevel;
		internal static KeyCode? keyUp;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string name;
			public float at;
			public float repeat;
		}

		class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public int frame;
		}

		// 起動: 前回の状態を捨て、保存先とStreamingAssetsのURLを設定する
		public static void Reset(string persistentDataPath, string streamingAssetsPath)
		{
			foreach (GameObject go in objects.ToArray()) Remove(go);
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			contacts.Clear();
			time = 0f;
			frameCount = 0;
			pendingLevel = null;
			keyUp = null;
			ended = false;
			Time.timeScale = 1f;
			Application.persistentDataPath = persistentDataPath;
			Application.streamingAssetsPath = streamingAssetsPath;
			PlayerPrefs.Load();
		}

		// シーンを読み込む: DontDestroyOnLoad でないものを破棄して組み立て、Awake を呼ぶ
		public static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) Remove(go);
			Application.loadedLevelName = name;
			building = true;
			sceneBuilder(name);
			building = false;
			foreach (GameObject go in objects.ToArray()) AwakeTree(go);
		}

		// プレハブ: シーンから外す(更新も検索もされない)
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			go.inScene = false;
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		public static void PressKey(KeyCode key)
		{
			keyUp = key;
		}

		public static void Frame()
		{
			// A fixed 1/60 second times timeScale, unlike Unity, whose deltaTime follows the real
			// frame length.
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.awoken || mb.started || !Alive(mb)) continue;
				mb.started = true;
				MethodInfo start = Method(mb.GetType(), "Start");
				if (start != null && Run(mb, start, null) is IEnumerator routine) StartCoroutine(mb, routine);
			}
			Contacts();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Alive(mb)) Call(mb, "Update", null);

			time += Time.deltaTime;
			foreach (Invocation inv in invokes.Where(i => i.at <= time).OrderBy(i => i.at).ToList())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.repeat >= 0f) inv.at += inv.repeat; else invokes.Remove(inv);
				if (inv.target.gameObject.activeInHierarchy) Call(inv.target, inv.name, null);
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (co.frame < frameCount && co.resumeAt <= time && coroutines.Contains(co)) Step(co);

			foreach (Object obj in destroyQueue.ToArray())
			{
				if (obj is GameObject go)
				{
					if (!go.inScene) continue;
					go.transform.parent = null;
					Remove(go);
				}
				else if (obj is Component c && c.go.components.Remove(c))
				{
					Forget(c);
				}
			}
			destroyQueue.Clear();
			keyUp = null;
			frameCount++;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		// 終了: すべての OnApplicationQuit を呼ぶ
		internal static void Quit()
		{
			if (ended) return;
			ended = true;
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit", null);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			go.inScene = true;
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c as MonoBehaviour);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		// 子も含めて複製し、複製内を指す参照は複製へ付け替える
		internal static GameObject Instantiate(GameObject original, Vector3? position)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Clone(original, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			AwakeTree(copy);
			return copy;
		}

		static GameObject Clone(GameObject original, Dictionary<object, object> map)
		{
			// The copy keeps the original name, unlike Unity's Instantiate, which appends
			// "(Clone)".
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.pos = original.transform.pos;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// Every instance field is copied, private ones included, unlike Unity, which
				// copies only serialized fields.
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object value = f.GetValue(from);
					if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
					f.SetValue(to, value);
				}
			}
		}

		static void Remove(GameObject go)
		{
			objects.Remove(go);
			go.inScene = false;
			foreach (Component c in go.components) Forget(c);
			foreach (Transform child in go.transform.children) Remove(child.gameObject);
		}

		static void Forget(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			invokes.RemoveAll(i => i.target == mb);
			coroutines.RemoveAll(co => co.owner == mb);
			// Sent even to behaviours that never woke, unlike Unity, which sends OnDestroy only to
			// objects that had been active.
			Call(mb, "OnDestroy", null);
		}

		static bool Alive(MonoBehaviour mb)
		{
			return mb.enabled && mb.go.inScene && mb.go.activeInHierarchy && mb.go.components.Contains(mb);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}

		// 重なったボックスコライダーの両側へ、初回は OnTriggerEnter、以後は OnTriggerStay
		static void Contacts()
		{
			// Tests every active box pair in x and y only, with no Rigidbody or isTrigger needed
			// and no OnTriggerExit, unlike Unity, which tests in 3D, needs a Rigidbody and a
			// trigger for these messages, and sends OnTriggerExit when contact ends.
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy) boxes.AddRange(go.components.OfType<BoxCollider>());
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if (!Overlap(a, b)) continue;
					now.Add((a, b));
					string message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					foreach (MonoBehaviour mb in a.go.components.OfType<MonoBehaviour>().ToArray()) Call(mb, message, b);
					foreach (MonoBehaviour mb in b.go.components.OfType<MonoBehaviour>().ToArray()) Call(mb, message, a);
				}
			}
			contacts = now;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector3 sa = a.transform.localScale, sb = b.transform.localScale;
			return Math.Abs(pa.x - pb.x) * 2f < a.size.x * sa.x + b.size.x * sb.x
				&& Math.Abs(pa.y - pb.y) * 2f < a.size.y * sa.y + b.size.y * sb.y;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			co.frame = frameCount;
			co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : time;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
			methods[(type, name)] = m;
			return m;
		}

		// メッセージをリフレクションで呼ぶ(アクセスレベルは問わない)
		internal static bool Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			Run(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			return true;
		}

		// ゲームの例外は Unity と同じくログに出して続ける
		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); return null; }
		}
	}
}
