// Stand-in for the engine (UnityEngine): objects, components and their hierarchy, with only the
// members that the game's scripts and the example call. Frames, coroutines and scenes: Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// a destroyed object compares equal to null, as the engine's objects do
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = (object)a == null || a.destroyed;
			bool b_null = (object)b == null || b.destroyed;
			return (a_null || b_null) ? (a_null && b_null) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			// Compares references only, so a destroyed object does not Equal null here, while
			// Unity's Equals gives the same answer as == and does.
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// takes effect at the end of the frame
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.to_destroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			Transform t = (obj as GameObject ?? ((Component)obj).gameObject).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.kept = true;
		}

		/// <summary>
		/// Copies the whole hierarchy: each component's public fields (lists and arrays as new ones),
		/// references inside the copy pointing at the copies; private fields keep their initial values.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Transform from)
				{
					((Transform)pair.Value).localPosition = from.localPosition;
					((Transform)pair.Value).localScale = from.localScale;
				}
				else if (pair.Key is Component)
				{
					foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
					if (pair.Key is Behaviour b)
						((Behaviour)pair.Value).enabled = b.enabled;
				}
			}
			Engine.Awaken(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map)
		{
			GameObject to = new GameObject(from.name);
			to.active_self = from.active_self;
			map[from] = to;
			map[from.transform] = to.transform;
			foreach (Component c in from.components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = to;
				to.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in from.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(to.transform);
			return to;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array list = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					list.SetValue(CopyValue(array.GetValue(i), map), i);
				return list;
			}
			if (value is IList items && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in items)
					list.Add(CopyValue(item, map));
				return list;
			}
			return value;
		}

		// the first active component of that type (the example looks up the targets of its commands)
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && go.activeInHierarchy)
						return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool kept;
		readonly Transform mTransform;

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.gameObject = this;
			components.Add(mTransform);
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public bool activeSelf
		{
			get { return active_self; }
		}

		public bool activeInHierarchy
		{
			get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active_self = value;
			if (value)
				Engine.Awaken(this);
			else
				Engine.StopInactiveCoroutines();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
				Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : null;
		}

		// depth first, this object first
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in components)
					if (c is T t)
						found.Add(t);
				foreach (Transform child in transform.children)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			// A component without the method is skipped, and if none has it nothing is printed
			// here, whereas Unity's SendMessage by default requires a receiver and logs an error.
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m != null)
					Engine.Call(() => m.Invoke(c, null));
			}
		}

		// by name, or by an "a/b/c" path; active objects only
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects)
			{
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
			internal set { mGameObject = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform mParent;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				// The local position and scale stay as they were, unlike Unity's parent setter,
				// which keeps the world position and changes the local values to do so.
				SetParent(value);
				if (gameObject.activeInHierarchy)
					Engine.Awaken(gameObject);
				else
					Engine.StopInactiveCoroutines();
			}
		}

		internal void SetParent(Transform value)
		{
			if (mParent != null)
				mParent.children.Remove(this);
			mParent = value;
			if (value != null)
				value.children.Add(this);
		}

		// among the children, inactive ones too
		public Transform Find(string name)
		{
			// Only a direct child with that exact name matches here, while Unity's Transform.Find
			// also takes an "a/b" path down through descendants.
			return children.Find(c => c.gameObject.name == name);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}
	}
}
