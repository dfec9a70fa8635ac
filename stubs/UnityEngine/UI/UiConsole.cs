// Stand-in for what a player sees and touches on the UI: the console's screen, click, type and tap.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.Headless
{
	internal static class UiConsole
	{
		// The scene name, then the visible non-empty texts, buttons, played animator states, input fields and images (tint, texture)
		// under their GameObject paths
		public static string Describe()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
			foreach (var t in Visible<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
				sb.AppendLine("text   " + PathOf(t.gameObject) + ": \"" + t.text + "\"");
			foreach (var t in Visible<TMPro.TextMeshPro>().Where(t => !string.IsNullOrEmpty(t.text)))
				sb.AppendLine("text   " + PathOf(t.gameObject) + ": \"" + t.text + "\"");
			foreach (var b in Visible<Button>())
				sb.AppendLine("button " + PathOf(b.gameObject) + (b.IsInteractable() ? "" : " (not interactable)"));
			foreach (var a in Visible<Animator>().Where(a => a.State != null))
				sb.AppendLine("anim   " + PathOf(a.gameObject) + ": " + a.State);
			foreach (var f in Visible<InputField>())
				sb.AppendLine("input  " + PathOf(f.gameObject) + ": \"" + f.text + "\"");
			foreach (var g in Visible<Graphic>().Where(g => g is Image || g is RawImage))
				sb.AppendLine("image  " + PathOf(g.gameObject) + ": " + Hex(g.color) + (g is RawImage r && r.texture != null ? " " + r.texture.name : ""));
			// Solid objects of the 3D scene (with a collider): each with its world point and screen point (Camera.main), or a count when many share a name
			foreach (var named in Object.FindAll(typeof(Collider), false).Cast<Collider>().Where(c => c.enabled).Select(c => c.gameObject).Distinct().GroupBy(go => go.name))
			{
				if (named.Count() > 10)
					sb.AppendLine("solid  " + named.Key + " x" + named.Count() + (named.Count() > 64 ? "" : ": " + string.Join(" ", named.Select(go => go.transform.position)
						.Select(p => $"{p.x:0.#},{p.y:0.#},{p.z:0.#}"))));
				else
					foreach (var go in named)
						sb.AppendLine("solid  " + named.Key + " " + go.transform.position + (Camera.main is Camera cam && cam.WorldToScreenPoint(go.transform.position) is Vector3 s && s.z > 0
							? " screen " + (int)System.Math.Round(s.x) + " " + (int)System.Math.Round(s.y) : ""));
			}
			return sb.ToString();
		}

		// #RRGGBBAA, as a player tells a tint apart
		private static string Hex(Color c)
		{
			int B(float v) => (int)System.Math.Round(Mathf.Clamp01(v) * 255f);
			return $"#{B(c.r):X2}{B(c.g):X2}{B(c.b):X2}{B(c.a):X2}";
		}

		// Invokes the onClick of a visible button found by GameObject name or path (an interactable one first;
		// "name#n" takes the n-th of that name, as list entries share one)
		public static bool Click(string name)
		{
			int index = Index(ref name);
			var found = Visible<Button>().Where(b => Matches(b.gameObject, name)).ToList();
			var button = index > 0 ? found.ElementAtOrDefault(index - 1) : found.FirstOrDefault(b => b.IsInteractable()) ?? found.FirstOrDefault();
			if (button == null)
				return false;
			if (!button.IsInteractable())
			{
				Debug.Log("button " + name + " is not interactable");
				return false;
			}
			button.onClick.Invoke();
			return true;
		}

		// Sets the text of a visible input field, cut to its character limit as typing would
		public static bool Type(string name, string text)
		{
			var field = Visible<InputField>().FirstOrDefault(f => Matches(f.gameObject, name));
			if (field == null)
				return false;
			if (field.characterLimit > 0 && text.Length > field.characterLimit)
				text = text.Substring(0, field.characterLimit);
			field.text = text;
			return true;
		}

		// A pointer down frame then an up frame at the point, the events sent in the EventSystem's Update.
		// They go to the handlers of one GameObject (none under a CanvasGroup that blocks raycasts off):
		// the last created one whose RectTransform (with a size) contains the point in world (overlay
		// screen) coordinates; failing that, the last created one that is not a Selectable (a full-screen
		// touch area; placeholder buttons are never hit by chance).
		public static void Tap(Vector2 screenPoint)
		{
			var target = PickTarget(screenPoint);
			var eventSystem = EventSystem.current;
			var data = new PointerEventData(eventSystem) { position = screenPoint };

			eventSystem.Pending.Add(() => Send<IPointerDownHandler>(target, h => h.OnPointerDown(data)));
			PlayerLoop.RunFrame();

			eventSystem.Pending.Add(() =>
			{
				Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
				Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
			});
			PlayerLoop.RunFrame();
		}

		private static GameObject PickTarget(Vector2 point)
		{
			var owners = Object.FindAll(typeof(IEventSystemHandler), false)
				.Cast<Behaviour>().Where(b => b.isActiveAndEnabled && b.GetComponentsInParent<CanvasGroup>().All(g => g.blocksRaycasts))
				.Select(b => b.gameObject).Distinct().ToList();
			var corners = new Vector3[4];
			GameObject hit = null, fallback = null;
			foreach (var go in owners)
			{
				var rt = go.transform as RectTransform;
				if (rt != null && rt.rect.width > 0 && rt.rect.height > 0)
				{
					rt.GetWorldCorners(corners);
					if (point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y)
						hit = go;
				}
				if (Lifecycle.FindRaw(go, typeof(Selectable)) == null)
					fallback = go;
			}
			return hit ?? fallback;
		}

		private static void Send<T>(GameObject target, System.Action<T> call) where T : class
		{
			if (target == null)
				return;
			foreach (var c in target.GetComponents<Component>())
				if (c is T handler && c is Behaviour b && b.isActiveAndEnabled)
					call(handler);
		}

		// Active and enabled, and not under a CanvasGroup faded out to alpha 0
		private static IEnumerable<T> Visible<T>() where T : Behaviour
			=> Object.FindAll(typeof(T), false).Cast<T>()
				.Where(c => c.isActiveAndEnabled && c.GetComponentsInParent<CanvasGroup>().All(g => g.alpha > 0f));

		// The n of a "name#n" (the name keeps the rest), or 0
		internal static int Index(ref string name)
		{
			int hash = name.LastIndexOf('#');
			if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out int n))
				return 0;
			name = name.Substring(0, hash);
			return n;
		}

		internal static bool Matches(GameObject go, string name)
		{
			string path = PathOf(go);
			return go.name == name || path == name || path.EndsWith("/" + name);
		}

		private static string PathOf(GameObject go)
		{
			string path = go.name;
			for (var t = go.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			return path;
		}
	}
}
