// Stand-in for the host's part that the Unity player does: it holds the scene's objects, sets
// [SerializeField] fields as a scene file would, and runs frames (Start on every new behaviour before any
// Update, then FixedUpdate once a frame, Update, coroutines, rigidbodies and OnRenderImage on cameras).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>The one folder that runs write into: prefs, the data folder and Pictures beside it, printers.</summary>
		public static string folder = Path.GetFullPath("run");
		internal static readonly List<GameObject> objects = new();
		internal static readonly List<Routine> routines = new();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Sets fields of target by name, given in pairs of name and value.</summary>
		public static T Set<T>(T target, params object[] pairs)
		{
			for (int i = 0; i < pairs.Length; i += 2) target.GetType().GetField((string)pairs[i], Fields).SetValue(target, pairs[i + 1]);
			return target;
		}

		/// <summary>A new start of the player: no objects, time at 0, no input, prefs read again from their file,
		/// and the scripts' static fields back at their defaults.</summary>
		public static void Reset(Assembly scripts)
		{
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			Input.held.Clear();
			Input.Read("");
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			PlayerPrefs.Reload();
			foreach (var f in scripts.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
				if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}

		internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => c is not Behaviour b || b.enabled).ToList();

		public static void Frame(string tokens)
		{
			Input.Read(tokens);
			Time.time += Time.deltaTime;
			Graphics.blits.Clear();
			foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var method in new[] { "FixedUpdate", "Update" })
				foreach (var b in Live<MonoBehaviour>()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, method);
			foreach (var r in routines.ToList()) if (r.Ready && !r.Next()) routines.Remove(r);
			foreach (var body in Live<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
			var screen = new RenderTexture(Screen.width, Screen.height, 24);
			foreach (var b in Live<MonoBehaviour>().Where(b => b.GetComponent<Camera>() != null)) Call(b, "OnRenderImage", screen, null);
		}

		public static void Quit()
		{
			foreach (var b in Live<MonoBehaviour>()) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>As the player does, a script's exception is logged and the frame goes on.</summary>
		static void Call(object target, string method, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(method, Fields)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	class Routine
	{
		readonly IEnumerator e;
		float at;
		public Routine(IEnumerator e) { this.e = e; }
		public bool Ready => e.Current is WaitUntil u ? u.done() : Time.time > at;
		public bool Next()
		{
			try
			{
				if (!e.MoveNext()) return false;
			}
			catch (Exception x)
			{
				Debug.Log(x);
				return false;
			}
			at = Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}
	}
}
