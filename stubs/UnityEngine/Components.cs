// Stand-in for the Unity engine: the built-in components, assets, physics queries and GUI. Nothing
// is drawn and nothing is heard; each keeps the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {

	public class Material : Object {
		internal Renderer owner;
		public Color color = Color.white;

		internal Material() {
		}

		public Material(Material source) {
			color = source.color;
		}
	}

	public class Renderer : Behaviour {
		internal Material mat;

		// Reading gives this renderer its own instance, as the engine does.
		public Material material {
			get {
				if (mat == null || mat.owner != this)
					mat = new Material { color = mat == null ? Color.white : mat.color, owner = this };
				return mat;
			}
			set { mat = value; }
		}

		// A unit square on the transform: centre = position, size = scale.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class MeshFilter : Component { }

	public class Sprite : Object { }
	public class Font : Object { }
	public class Texture : Object { }

	public class Texture2D : Texture {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class AudioClip : Object { }

	/// <summary>
	/// Play and Stop only flip isPlaying, which stays true until Stop even when no clip is set, and
	/// time never advances. In Unity a clip that is not looping stops by itself at its end, and
	/// isPlaying then turns false.
	/// </summary>
	public class AudioSource : Behaviour {
		public int priority = 128;
		public float volume = 1;
		public AudioClip clip;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float tabSize = 4;
		public float offsetZ;
		public float lineSpacing = 1;
		public float characterSize = 1;
		public FontStyle fontStyle;
		public Font font;
		public bool richText = true;
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Color color = Color.white;
		public Vector2 pixelOffset;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			get {
				foreach (GameObject o in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (o.camera != null && o.camera.enabled)
						return o.camera;
				return null;
			}
		}

		// Orthographic and unturned: the ray starts on the camera's plane and looks along +z.
		public Ray ScreenPointToRay(Vector3 position) {
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float u = (position.x - rect.x * Screen.width) / w - 0.5f, v = (position.y - rect.y * Screen.height) / h - 0.5f;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + u * 2 * orthographicSize * w / h, p.y + v * 2 * orthographicSize, p.z), Vector3.forward);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public Transform transform;
	}

	public class BoxCollider : Behaviour { }

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
	}

	public struct ContactPoint2D {
		public Vector2 normal;
	}

	public class Collision2D {
		public GameObject gameObject { get; private set; }
		public ContactPoint2D[] contacts { get; private set; }

		// Not Unity's: the host builds the collision it delivers.
		public Collision2D(GameObject other, Vector2 normal) {
			gameObject = other;
			contacts = new[] { new ContactPoint2D { normal = normal } };
		}
	}

	public static class Physics {
		// Hits the nearest enabled BoxCollider whose rectangle holds the ray's x and y.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject o in Host.objects)
				foreach (BoxCollider box in o.GetComponents<BoxCollider>()) {
					Vector3 p = o.transform.position, e = o.transform.lossyScale * 0.5f;
					float distance = (p.z - ray.origin.z) / ray.direction.z;
					if (box.enabled && o.activeInHierarchy && distance >= 0 && distance < nearest && Mathf.Abs(ray.origin.x - p.x) <= Mathf.Abs(e.x) && Mathf.Abs(ray.origin.y - p.y) <= Mathf.Abs(e.y)) {
						nearest = distance;
						hit.point = ray.origin + ray.direction * distance;
						hit.transform = o.transform;
					}
				}
			return (object)hit.transform != null;
		}
	}

	public static class Physics2D {
		internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		/// <summary>
		/// The pair is only recorded here. In Unity the 2D physics engine then also stops contacts
		/// between objects on the two layers.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			var pair = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore)
				ignored.Add(pair);
			else
				ignored.Remove(pair);
		}
	}

	public static class LayerMask {
		static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		public static int NameToLayer(string layerName) {
			int layer;
			if (!layers.TryGetValue(layerName, out layer))
				layers[layerName] = layer = layers.Count + 7;
			return layer;
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;

		// Kept for the host to read, with the matrix and colour it would be drawn with.
		public static void DrawTexture(Rect position, Texture image) {
			Host.drawn.Add(new Host.DrawnTexture { position = position, image = image, matrix = matrix, color = color });
		}
	}

	public static class GUIUtility {
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			AroundPivot(Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1)), pivotPoint);
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			AroundPivot(Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one), pivotPoint);
		}

		static void AroundPivot(Matrix4x4 m, Vector2 pivot) {
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * m * Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
