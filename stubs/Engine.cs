// Stand-in for the Unity engine API that the scripts call: objects and components, input fed by the host,
// time, cursor, screen, prefs kept in a file, box-collider raycasts, and a renderer that draws nothing but
// keeps what it was given (blits, shader globals, material properties). Also UnityEngine.UI.InputField and
// TMPro.TextMeshProUGUI, which only hold text.
using System.Collections;
using StbImageWriteSharp;
using NM = System.Numerics.Matrix4x4;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class GameObject
	{
		public string name, tag = "Untagged";
		public int layer;
		public Transform transform;
		internal readonly List<Component> components = new();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}
		/// <summary>
		/// Only flips the flag, unlike Unity, which also calls OnEnable or OnDisable on the
		/// object's behaviours.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		/// <summary>A RectTransform takes the place of the plain Transform.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		/// <summary>Runs to the first yield now; the frame loop resumes it.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine(routine);
			if (r.Next()) Host.routines.Add(r);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitUntil
	{
		internal Func<bool> done;
		public WaitUntil(Func<bool> done) { this.done = done; }
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localScale = new(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 right => rotation * new Vector3(1, 0, 0);
		/// <summary>Set, it turns without roll to face the direction.</summary>
		public Vector3 forward
		{
			get => rotation * new Vector3(0, 0, 1);
			set => rotation = Quaternion.Euler(new Vector3(-MathF.Asin(value.normalized.y), MathF.Atan2(value.x, value.z)) * (180 / MathF.PI));
		}
	}

	public class RectTransform : Transform { public Vector2 sizeDelta; }

	public enum KeyCode { Escape }

	/// <summary>Each frame the host hands in one line: the keys and buttons held, and mousex=/mousey= movement.</summary>
	public static class Input
	{
		internal static HashSet<string> held = new(), last = new();
		static float mouseX, mouseY;
		public static string inputString = "";
		public static bool simulateMouseWithTouches;
		internal static void Read(string tokens)
		{
			last = held;
			held = new();
			mouseX = mouseY = 0;
			foreach (var k in tokens.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				if (k.StartsWith("mousex=")) mouseX = float.Parse(k[7..]);
				else if (k.StartsWith("mousey=")) mouseY = float.Parse(k[7..]);
				else held.Add(k);
			}
			inputString = string.Concat(held.Where(k => k.Length == 1 && !last.Contains(k)));
		}
		public static bool anyKey => held.Count > 0;
		/// <summary>As in the engine, key names are lower case: another name is unknown and throws.</summary>
		public static bool GetKey(string name) => name == name.ToLowerInvariant() ? held.Contains(name) : throw new ArgumentException("Input Key named: " + name + " is unknown");
		public static bool GetKeyDown(string name) => GetKey(name) && !last.Contains(name);
		public static bool GetKeyUp(string name) => !GetKey(name) && last.Contains(name);
		public static bool GetKey(KeyCode key) => GetKey(key.ToString().ToLower());
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
		public static bool GetMouseButton(int button) => GetKey("mouse" + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse" + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp("mouse" + button);
		public static float GetAxis(string name) => name switch
		{
			"Mouse X" => mouseX,
			"Mouse Y" => mouseY,
			"Vertical" => Axis("w", "s"),
			"Horizontal" => Axis("d", "a"),
			_ => 0
		};
		static float Axis(string pos, string neg) => (GetKey(pos) ? 1 : 0) - (GetKey(neg) ? 1 : 0);
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime stays 0.02 on every frame, unlike Unity, where it is the measured time of the
		/// last frame.
		/// </summary>
		public static float time, deltaTime = .02f;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 360;
	}

	public static class Application
	{
		public static string dataPath => Host.folder + "/Data";
	}

	/// <summary>Kept in prefs.txt in the host's folder, a line a key; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string file => Path.Combine(Host.folder, "prefs.txt");
		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new();
		internal static void Reload() => prefs = null;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Host.folder);
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// Unlike Unity's Rigidbody, this one has no gravity, drag or collisions: only AddForce and
	/// velocity move it.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 position => transform.position;
		/// <summary>Mass 1; the frame loop moves the body by its velocity.</summary>
		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Logs the trigger instead of playing an animation as Unity's Animator does.
		/// </summary>
		public void SetTrigger(string name) => Debug.Log($"{gameObject.name}: animation {name}");
	}

	public class LineRenderer : Component
	{
		Vector3[] points = new Vector3[0];
		public int positionCount
		{
			get => points.Length;
			set => Array.Resize(ref points, value);
		}
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new() { value = value };
	}

	/// <summary>An axis-aligned box the size of its object's scale, around its position.</summary>
	public class BoxCollider : Component { }

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			direction = direction.normalized;
			float[] o = origin.xyz, d = direction.xyz;
			// Tests only BoxColliders, as boxes aligned to the world axes. Unity also turns a box
			// with its object's rotation.
			foreach (var box in Host.Live<BoxCollider>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
			{
				float[] p = box.transform.position.xyz, s = box.transform.localScale.xyz;
				float near = 0, far = hitInfo.distance;
				for (int i = 0; i < 3; i++)
				{
					float a = (p[i] - s[i] / 2 - o[i]) / d[i], b = (p[i] + s[i] / 2 - o[i]) / d[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far) hitInfo = new RaycastHit { point = origin + direction * near, transform = box.transform, distance = near };
			}
			return hitInfo.transform != null;
		}
	}

	public class Shader
	{
		public string name;
		static readonly Dictionary<string, float> globals = new();
		/// <summary>
		/// Any name gives a new shader, unlike Unity, which returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new() { name = name };
		public static void SetGlobalFloat(string name, float value) => globals[name] = value;
		public static float GetGlobalFloat(string name) => globals.GetValueOrDefault(name);
	}

	public class Material
	{
		public Shader shader;
		readonly Dictionary<string, object> properties = new();
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public void SetMatrix(string name, Matrix4x4 value) => properties[name] = value;
		public float GetFloat(string name) => (float)properties[name];
		public Texture GetTexture(string name) => (Texture)properties[name];
		public Matrix4x4 GetMatrix(string name) => (Matrix4x4)properties[name];
	}

	public class Texture
	{
		public int width, height;
	}

	/// <summary>Blank (white) pixels.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			new ImageWriter().WritePng(Enumerable.Repeat((byte)255, width * height * 4).ToArray(), width, height, ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum DepthTextureMode { None, Depth, DepthNormals }

	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode;
		public Shader replacementShader;
		public int scaledPixelWidth => Screen.width;
		public int scaledPixelHeight => Screen.height;
		public Matrix4x4 projectionMatrix => new(NM.CreatePerspectiveFieldOfView(MathF.PI / 3, (float)Screen.width / Screen.height, .3f, 1000f));
		public void SetReplacementShader(Shader shader, string replacementTag) => replacementShader = shader;
	}

	public static class GL
	{
		/// <summary>As on OpenGL: the projection as it is.</summary>
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) => proj;
	}

	public static class Graphics
	{
		/// <summary>This frame's blits.</summary>
		public static readonly List<(Texture source, RenderTexture destination, Material mat)> blits = new();
		public static void Blit(Texture source, RenderTexture dest, Material mat) => blits.Add((source, dest, mat));
	}

	public static class ScreenCapture
	{
		/// <summary>Writes a blank screen-sized PNG.</summary>
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
	}
}

namespace UnityEngine.UI
{
	public class InputField : Component { public string text = ""; }
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Component { public string text = ""; }
}
