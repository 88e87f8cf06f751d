// The player's typed commands, and `show`, the renderer stand-in: the table, the visible texts and the
// buttons that can be tapped now. Taps go through the pointer handlers as Unity's event system would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FlipFlopHost
{
	public static class Commands
	{
		public static void Start()
		{
			EngineHost.Reset();
			MainScene.Register();
			EngineHost.LoadScene("Loader");
		}

		// Runs one command line and returns what it prints.
		public static string Run(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return "";
			string rest = string.Join(" ", words.Skip(1));
			try {
				switch (words[0]) {
				case "wait":
					EngineHost.Run(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
					return "";
				case "show":
					return Show(rest == "all");
				case "tap":
					return Tap(rest);
				case "card":
					return TapCard(rest);
				case "drag":
					return Drag(rest);
				case "slide":
					return Slide(rest);
				case "scroll":
					return Scroll(rest);
				case "key":
					if (rest != "escape")
						return "error: unknown key " + rest;
					Input.PressKey(KeyCode.Escape);
					EngineHost.Run(0.1f);
					return "";
				case "pause":
					EngineHost.Pause(true);
					return "";
				case "resume":
					EngineHost.Pause(false);
					EngineHost.Run(0.1f);
					return "";
				case "quit":
					EngineHost.Quit();
					return "bye";
				default:
					return "error: unknown command " + words[0] + " (wait S, show [all], tap NAME [N], card PILE [INDEX], drag PILE INDEX TOPILE, slide NAME VALUE, scroll SUIT ROW, key escape, pause, resume, quit)";
				}
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				return "error: " + e.Message;
			}
		}

		static UpDownManager Game { get { return UnityEngine.Object.FindObjectOfType<UpDownManager>(); } }

		static bool OnScreen(Transform t)
		{
			Camera cam = Camera.main;
			if (cam == null)
				return true;
			Vector3 p = t.position - cam.transform.position;
			return Mathf.Abs(p.y) <= cam.orthographicSize - 0.3f && Mathf.Abs(p.x) <= cam.orthographicSize * cam.aspect + 1f;
		}

		// A CanvasGroup with no alpha hides what is under it; one that blocks no raycasts lets no tap through.
		static bool Faded(Transform t, bool forTap)
		{
			for (; t != null; t = t.parent) {
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && (g.alpha <= 0.01f || forTap && !g.blocksRaycasts))
					return true;
			}
			return false;
		}

		static string CardName(CardInfo c)
		{
			if (!c.faceUp)
				return "[hidden]";
			return CardValueName(c.value) + "SHDCX"[Mathf.Clamp(c.suit, 0, 4)];
		}

		static string CardValueName(int v) { return v == 1 ? "A" : v == 11 ? "J" : v == 12 ? "Q" : v == 13 ? "K" : v.ToString(); }

		static IEnumerable<HandManager> Piles(UpDownManager g)
		{
			return g.allHands.Where(h => h != null && h.gameObject.activeInHierarchy);
		}

		static string Show(bool all)
		{
			var sb = new StringBuilder();
			UpDownManager g = Game;
			if (g != null && g.gameStarted && Piles(g).Any(h => h.cards.Count > 0)) {
				sb.AppendLine("== table (moves " + SceneKit.Get(g, "numMoves") + ") ==");
				foreach (HandManager h in Piles(g))
					sb.AppendLine(h.name + ": " + string.Join(" ", h.cards.Select(CardName)));
			}
			sb.AppendLine("== texts ==");
			foreach (TMP_Text t in Visible<TMP_Text>(all).Where(t => !string.IsNullOrWhiteSpace(t.text)))
				sb.AppendLine(t.name + ": " + Plain(t.text));
			foreach (UnityEngine.UI.Text t in Visible<UnityEngine.UI.Text>(all).Where(t => !string.IsNullOrWhiteSpace(t.text)))
				sb.AppendLine(t.name + ": " + Plain(t.text));
			sb.AppendLine("== buttons ==");
			sb.AppendLine(string.Join(", ", Tappable(all).Where(go => go.GetComponent<HandManager>() == null).Select(go => go.name).Distinct()));
			return sb.ToString().TrimEnd();
		}

		static IEnumerable<T> Visible<T>(bool all) where T : Behaviour
		{
			return UnityEngine.Object.FindObjectsOfType<T>().Where(b => b.enabled && (all || OnScreen(b.transform) && !Faded(b.transform, false)) && b.GetComponentInParent<CardInfo>() == null);
		}

		static bool Receives(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			return go.activeInHierarchy && (c == null || c.enabled) && go.GetComponent<CardInfo>() == null && !Faded(go.transform, true)
				&& (go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<IPointerDownHandler>() != null);
		}

		static IEnumerable<GameObject> Tappable(bool all)
		{
			return EngineHost.SceneObjects().Where(g => Receives(g) && (all || OnScreen(g.transform)));
		}

		// What a text shows: rich-text tags left out, lines joined with " / ".
		static string Plain(string text) { return Regex.Replace(text, "<[^>]*>", "").Replace("\n", " / ").Trim(); }

		static string Label(GameObject go)
		{
			return Plain(string.Join(" ", go.GetComponentsInChildren<TMP_Text>().Select(t => t.text)));
		}

		static string Tap(string rest)
		{
			string[] words = rest.Split(' ');
			int index = 0;
			string name = rest;
			if (words.Length > 1 && int.TryParse(words[words.Length - 1], out index))
				name = string.Join(" ", words.Take(words.Length - 1));
			List<GameObject> found = Tappable(false).Where(g => g.name == name).ToList();
			if (found.Count == 0)
				found = Tappable(true).Where(g => g.name == name).ToList();
			if (found.Count == 0)
				found = Tappable(false).Where(g => Label(g).Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
			if (found.Count <= index)
				return "error: nothing to tap named " + name;
			Click(found[index], ScreenPoint(found[index].transform));
			EngineHost.Run(0.1f);
			return "";
		}

		static Vector3 ScreenPoint(Transform t)
		{
			Camera cam = Camera.main;
			return cam == null ? Vector3.zero : cam.WorldToScreenPoint(t.position);
		}

		static void Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
		{
			Input.mousePosition = new Vector3(data.position.x, data.position.y, 0f);
			foreach (T handler in go.GetComponents<T>())
				call(handler, data);
		}

		static void Click(GameObject go, Vector3 at)
		{
			var data = new PointerEventData(null) { position = at, pressPosition = at };
			Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
			Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
			Send<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
		}

		static HandManager Pile(string name)
		{
			UpDownManager g = Game;
			return g == null ? null : Piles(g).FirstOrDefault(h => h.name == name);
		}

		// "PILE [INDEX]": a pile's name may hold a space ("tableau 1"), the index comes last.
		static CardInfo FindCard(string[] words, out string error)
		{
			error = null;
			for (int n = words.Length; n > 0; n--) {
				HandManager pile = Pile(string.Join(" ", words.Take(n)));
				if (pile == null)
					continue;
				if (pile.cards.Count == 0) {
					error = "error: " + pile.name + " is empty";
					return null;
				}
				int index = n < words.Length ? int.Parse(words[n]) : pile.cards.Count - 1;
				if (index < 0 || index >= pile.cards.Count) {
					error = "error: " + pile.name + " has no card " + index;
					return null;
				}
				return pile.cards[index];
			}
			error = "error: no pile named " + string.Join(" ", words);
			return null;
		}

		static string TapCard(string rest)
		{
			CardInfo card = FindCard(rest.Split(' '), out string error);
			if (card == null)
				return error;
			Click(card.gameObject, ScreenPoint(card.transform));
			EngineHost.Run(0.5f);
			return "";
		}

		// drag PILE INDEX TOPILE: press on the card, move onto the other pile, let go there.
		static string Drag(string rest)
		{
			string[] words = rest.Split(' ');
			for (int at = 1; at < words.Length - 1; at++) {
				HandManager to = Pile(string.Join(" ", words.Skip(at + 1)));
				if (!int.TryParse(words[at], out _) || Pile(string.Join(" ", words.Take(at))) == null || to == null)
					continue;
				CardInfo card = FindCard(words.Take(at + 1).ToArray(), out string error);
				return card == null ? error : Drag(card, to);
			}
			return "error: drag PILE INDEX TOPILE (piles by name, the index counted from 0)";
		}

		static string Drag(CardInfo card, HandManager to)
		{
			Vector3 from = ScreenPoint(card.transform), target = ScreenPoint(to.transform);
			var data = new PointerEventData(null) { position = from, pressPosition = from };
			Send<IPointerDownHandler>(card.gameObject, data, (h, d) => h.OnPointerDown(d));
			EngineHost.Frame(1f / 30f);
			for (int i = 1; i <= 5; i++) {
				data.position = Vector3.Lerp(from, target, i / 5f);
				Send<IDragHandler>(card.gameObject, data, (h, d) => h.OnDrag(d));
				EngineHost.Frame(1f / 30f);
			}
			Send<IPointerUpHandler>(card.gameObject, data, (h, d) => h.OnPointerUp(d));
			EngineHost.Run(0.5f);
			return "";
		}

		// slide NAME VALUE: drags a slider (the volume) to a value from 0 to 1.
		static string Slide(string rest)
		{
			string[] words = rest.Split(' ');
			string name = string.Join(" ", words.Take(words.Length - 1));
			float value = float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture);
			ZUISlider slider = UnityEngine.Object.FindObjectsOfType<ZUISlider>().FirstOrDefault(s => s.name == name);
			if (slider == null)
				return "error: no slider named " + name;
			Camera cam = Camera.main;
			Vector3 start = ScreenPoint(slider.transform);
			var data = new PointerEventData(null) { position = start, pressPosition = start };
			slider.OnPointerDown(data);
			float half = (float)SceneKit.Get(slider, "barWidthHalf");
			Vector3 world = slider.bar.transform.position;
			world.x += Mathf.Lerp(-half, half, value);
			data.position = cam.WorldToScreenPoint(world);
			Input.mousePosition = data.position;
			slider.OnDrag(data);
			slider.OnPointerUp(data);
			EngineHost.Run(0.1f);
			return "";
		}

		// scroll SUIT ROW: scrolls a suit's numbered deals list so that ROW is at the top.
		static string Scroll(string rest)
		{
			string[] words = rest.Split(' ');
			NumberedDecksScrollView view = UnityEngine.Object.FindObjectsOfType<NumberedDecksScrollView>()
				.FirstOrDefault(v => v.GetComponentInParent<DealsView>() != null && v.GetComponentInParent<DealsView>().name.IndexOf(words[0], StringComparison.OrdinalIgnoreCase) >= 0);
			if (view == null)
				return "error: no deals list for " + words[0];
			RectTransform content = (RectTransform)SceneKit.Get(view, "content");
			float rowSize = (float)SceneKit.Get(view, "layoutGroupSize");
			float top = Mathf.Clamp(int.Parse(words[1]) * rowSize, 0f, Mathf.Max(0f, content.sizeDelta.y - rowSize));
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, top);
			EngineHost.Run(0.1f);
			return "";
		}
	}
}
