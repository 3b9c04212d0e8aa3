// Stand-in for Unity's engine (UnityEngine): objects, components, the transform hierarchy and
// Instantiate, run headless. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// Unity's null: a destroyed object is false and equals null.
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || !Alive(a) && !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// The object dies at once here. Unity waits until the end of the current frame's update,
		/// so until then the object still tests as alive there.
		/// </summary>
		public static void Destroy(Object obj) { obj.Kill(); }
		public static void Destroy(Object obj, float t) { Engine.destroys[obj] = Time.time + t; }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Destroy(obj); }
		internal virtual void Kill() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target) {
			Transform t = target is Component ? ((Component)target).transform : ((GameObject)target).transform;
			while (t.parent) t = t.parent;
			t.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return Engine.Live<T>().FirstOrDefault(); }

		/// <summary>
		/// Only a GameObject can be copied here, and a component throws on the cast; Unity copies
		/// the component's whole object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) {
			return Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);
		}

		// Copies the object with its children and components; fields that point into the original's
		// hierarchy point into the copy's. The copy is active, so Awake runs.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Clone(map, null);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!field.IsDefined(typeof(NonSerializedAttribute), false)) field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// The copy is switched on even when the original is off; Unity's copy keeps the
			// original's active state.
			copy.SetActive(true);
			return copy;
		}

		static object Map(object value, Dictionary<Object, Object> map) {
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
			if (!(value is Array)) return value;
			Array array = (Array)((Array)value).Clone();
			for (int i = 0; i < array.Length; i++) array.SetValue(Map(array.GetValue(i), map), i);
			return array;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keep;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = Add(new Transform());
			Engine.objects.Add(this);
		}

		internal bool active { get { return activeSelf && (!transform.parent || transform.parent.gameObject.active); } }

		T Add<T>(T component) where T : Component {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal GameObject Clone(Dictionary<Object, Object> map, Transform parent) {
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.activeSelf = activeSelf || parent == null;
			copy.transform.parent = parent;
			map[transform] = copy.transform;
			map[this] = copy;
			foreach (Component c in components)
				if (!(c is Transform)) map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in transform.children) child.gameObject.Clone(map, copy.transform);
			return copy;
		}

		internal override void Kill() {
			if (destroyed) return;
			destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			// No OnDisable or OnDestroy is sent to the scripts; Unity sends them.
			foreach (Component c in components) c.destroyed = true;
			transform.parent = null;
			Engine.objects.Remove(this);
		}

		/// <summary>
		/// Only Awake is sent here, and only on switching on; Unity also sends OnEnable and
		/// OnDisable.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Awake(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component {
			T component = Add((T)Activator.CreateInstance(typeof(T), true));
			Engine.Awake(this);
			return component;
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.active && o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.active && o.tag == tag).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		internal virtual void Step(float deltaTime) {}

		internal override void Kill() {
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.active; } }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	// A child follows its parent's position and rotation; scale is kept but not applied.
	public class Transform : Component {
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}

		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
