// The host's part of the Unity player: loads the first scene and turns the commands of the README
// into frames, clicks, taps and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host {
	private static int errorsShown;

	public static void Start(string dataPath) {
		PlayerLoop.Reset(dataPath);
		errorsShown = 0;
		Application.LoadLevel("WorldMap");
		PlayerLoop.RunFrame();
	}

	/// <summary>
	/// Runs one command line and answers what it printed; "quit" answers null.
	/// </summary>
	public static string Execute(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return "";
		}
		StringBuilder output = new StringBuilder();
		try {
			switch (words[0]) {
			case "quit":
				return null;
			case "show":
				output.Append(Show());
				break;
			case "click":
				string name = line.Trim().Substring(6).Trim();
				GameObject target = Find(name);
				IngamePopup opening = target == null ? null : OpeningPopupOver(target);
				if (target == null) {
					output.AppendLine("error: nothing named " + name + " on the screen");
				} else if (opening != null) {
					output.AppendLine("error: " + opening.name + " is still opening and takes the click; wait first");
				} else {
					Click(target);
				}
				break;
			case "tap":
				if (!Tap(int.Parse(words[1]), int.Parse(words[2]))) {
					output.AppendLine("error: nothing to tap there");
				}
				break;
			case "key":
				PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				PlayerLoop.RunFrame();
				break;
			case "wait":
				PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "screen":
				Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), false);
				PlayerLoop.RunFrame();
				break;
			case "call":
				output.Append(Call(words[1], words.Skip(2).ToArray()));
				PlayerLoop.RunFrame();
				break;
			default:
				output.AppendLine("error: unknown command " + words[0]);
				break;
			}
		} catch (Exception e) when (!(e is OutOfMemoryException)) {
			output.AppendLine("error: " + e.Message);
		}
		for (; errorsShown < PlayerLoop.Errors.Count; errorsShown++) {
			output.AppendLine("error: " + PlayerLoop.Errors[errorsShown].Split('\n')[0]);
		}
		return output.ToString();
	}

	/// <summary>
	/// Active objects, topmost popup first, then the rest of the scene.
	/// </summary>
	private static List<GameObject> ShownObjects() {
		List<GameObject> popupObjects = VisiblePopups().SelectMany(p => p.GetComponentsInChildren<Transform>().Select(t => t.gameObject)).ToList();
		return popupObjects.Concat(PlayerLoop.LiveObjects().Where(o => o.activeInHierarchy && !popupObjects.Contains(o))).ToList();
	}

	private static IEnumerable<IngamePopup> VisiblePopups() {
		return IngamePopup.popups.Where(p => p != null && p.IsActive()).Reverse();
	}

	public static GameObject Find(string name) {
		return ShownObjects().FirstOrDefault(o => o.name == name);
	}

	/// <summary>
	/// The topmost popup that is still opening, when the target lies in it or beneath it: its click
	/// blocker (DisableCollider) is on until the slide-in ends.
	/// </summary>
	private static IngamePopup OpeningPopupOver(GameObject target) {
		foreach (IngamePopup popup in VisiblePopups()) {
			Transform blocker = popup.transform.Find("DisableCollider");
			if (blocker != null && blocker.gameObject.activeSelf) {
				return popup;
			}
			if (target.GetComponentInParent<IngamePopup>() == popup) {
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// What NGUI's camera does on a click: the object hears OnClick (buttons run their onClick).
	/// </summary>
	public static void Click(GameObject target) {
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		PlayerLoop.RunFrame();
	}

	/// <summary>
	/// Presses and releases on what lies in a board cell: the piece, else the cell's content, if its
	/// collider is on.
	/// </summary>
	public static bool Tap(int column, int row) {
		Cell cell = The.gameLogic == null ? null : The.gameLogic.GetCell(column, row);
		if (cell == null) {
			return false;
		}
		Component hit = new Component[] { cell.candy, cell.content }.FirstOrDefault(c => c != null && Touchable(c.gameObject));
		if (hit == null) {
			return false;
		}
		hit.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		PlayerLoop.RunFrame();
		if (hit != null) {
			hit.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
		}
		PlayerLoop.RunFrame();
		return true;
	}

	private static bool Touchable(GameObject go) {
		return go.activeInHierarchy && (go.GetComponents<Collider2D>().Any(c => c.enabled) || go.GetComponents<Collider>().Any(c => c.enabled));
	}

	private static string Call(string name, string[] args) {
		int dot = name.LastIndexOf('.');
		Type type = typeof(The).Assembly.GetType(name.Substring(0, dot)) ?? throw new Exception("no type " + name.Substring(0, dot));
		if (name.Substring(dot + 1) != "ShowPopup") {
			throw new Exception("call reaches only the popups' ShowPopup methods");
		}
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == "ShowPopup" && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
			?? throw new Exception("no public static method " + name + " taking " + args.Length + " arguments");
		object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object result = method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, values, null);
		return method.ReturnType == typeof(void) ? "" : result + "\n";
	}

	private static object Convert(string text, Type type) {
		if (text == "null") {
			return null;
		}
		if (type.IsEnum) {
			return Enum.Parse(type, text, true);
		}
		return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The screen as text: each shown object that shows something (label text, sprite, button),
	/// popups on top, then the board as a grid when a level is loaded.
	/// </summary>
	public static string Show() {
		StringBuilder text = new StringBuilder();
		List<GameObject> popupObjects = new List<GameObject>();
		foreach (IngamePopup popup in VisiblePopups()) {
			text.AppendLine("[popup " + popup.name + "]");
			foreach (Transform t in popup.GetComponentsInChildren<Transform>()) {
				popupObjects.Add(t.gameObject);
				Describe(t.gameObject, text);
			}
		}
		text.AppendLine("[scene " + Application.loadedLevelName + "]");
		foreach (GameObject go in PlayerLoop.LiveObjects().Where(o => o.activeInHierarchy && !popupObjects.Contains(o) && !IsBoardPiece(o))) {
			Describe(go, text);
		}
		if (The.gameLogic != null && The.gameLogic.cells != null) {
			text.Append(Board());
		}
		return text.ToString();
	}

	private static bool IsBoardPiece(GameObject go) {
		return go.GetComponentInParent<CandyObject>() != null || go.GetComponentInParent<CellContent>() != null;
	}

	private static void Describe(GameObject go, StringBuilder text) {
		List<string> parts = new List<string>();
		foreach (UILabel label in go.GetComponents<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text))) {
			parts.Add("\"" + label.text.Replace("\n", " ") + "\"");
		}
		foreach (UISprite sprite in go.GetComponents<UISprite>().Where(s => s.enabled && !string.IsNullOrEmpty(s.spriteName))) {
			parts.Add("sprite " + sprite.spriteName);
		}
		if (go.GetComponent<UIButton>() != null) {
			parts.Add("[button]");
		}
		if (parts.Count > 0) {
			text.AppendLine("  " + go.name + ": " + string.Join(" ", parts));
		}
	}

	/// <summary>
	/// One line a row: each cell is its piece (kind and colour initials), '.' when empty, '#' when
	/// unavailable, and a '~' behind a flooded cell or '*' behind a cell with jelly.
	/// </summary>
	private static string Board() {
		Cell[,] cells = The.gameLogic.cells;
		StringBuilder text = new StringBuilder("[board]\n");
		for (int row = 0; row < cells.GetLength(1); row++) {
			text.Append(row.ToString().PadLeft(3) + " ");
			for (int column = 0; column < cells.GetLength(0); column++) {
				Cell cell = cells[column, row];
				string code = cell == null || !cell.cellConfig.isAvalable ? "#" : cell.candy == null ? "." : Code(cell.candy);
				code += The.gameLogic.waterFlow != null && The.gameLogic.waterFlow.IsFlooded(column, row) ? "~" : cell != null && cell.content != null && cell.content.GetCellKind() != CellKind.Normal && cell.content.GetCellKind() != CellKind.None ? "*" : "";
				text.Append(code.PadRight(5));
			}
			text.AppendLine();
		}
		return text.ToString();
	}

	private static string Code(CandyObject candy) {
		string kind = candy.GetKind().ToString();
		string color = candy.GetColor().ToString();
		return kind.Substring(0, Math.Min(3, kind.Length)) + (color == "Random" ? "" : color.Substring(0, 1));
	}
}
