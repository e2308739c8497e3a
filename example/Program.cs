using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. Usage: --script FILE (default: commands from standard input),
/// --data DIR (persistent data folder, default ./example-data, emptied first unless --keep), --speed N (game seconds
/// per real second, default 1 as on the device; 0 runs frames as fast as it can), --scene NAME (the scene to load
/// first, as the editor's Play does for an open scene; default InitialisationScene).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string script = null, data = null;
		bool keep = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--script" && i + 1 < args.Length)
				script = args[++i];
			else if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else if (args[i] == "--scene" && i + 1 < args.Length)
				Player.FirstScene = args[++i];
			else if (args[i] == "--keep")
				keep = true;
			else if (args[i] == "--speed" && i + 1 < args.Length)
				Player.Speed = float.Parse(args[++i], CultureInfo.InvariantCulture);
			else
			{
				Console.Error.WriteLine("usage: [--script FILE] [--data DIR] [--keep] [--speed N] [--scene NAME]");
				Environment.Exit(2);
			}
		}
		Player.Start(data, keep);
		Player.RunScript(script != null ? File.ReadLines(script) : ReadInput());
	}

	static IEnumerable<string> ReadInput()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
			yield return line;
	}
}

/// <summary>
/// Registers the scenes and prefabs, loads the first scene and runs frames on input from a script.
/// The tests drive the game through the same calls.
/// </summary>
public static class Player
{
	/// <summary>
	/// Game seconds per real second: 1 keeps frames in step with the clock as the device does (ProfileSelectScene
	/// builds profiles on a real thread that needs real time); 0 runs frames as fast as it can.
	/// </summary>
	public static float Speed = 1;
	/// <summary>The scene the app starts with.</summary>
	public static string FirstScene = "InitialisationScene";
	static readonly Stopwatch clock = new Stopwatch();

	/// <summary>
	/// Resets the engine, points the data folder and the servers, and registers every scene builder and prefab.
	/// The app starts (FirstScene loads) with the first script command that is not a device setting.
	/// </summary>
	public static void Start(string persistentDataPath = null, bool keepData = false)
	{
		string path = Path.GetFullPath(persistentDataPath ?? "example-data");
		if (keepData)
			Host.PersistentDataPath = Path.Combine(path, "none"); // Reset deletes the PlayerPrefs file of the data folder
		Host.Reset();
		clock.Restart();
		Host.PersistentDataPath = path;
		if (!keepData)
		{
			GameData.ClearGameData(); // closes the game's database connection of an earlier start in this process
			if (Directory.Exists(path))
				Directory.Delete(path, true);
		}
		Directory.CreateDirectory(path);
		string server = new Uri(FindFolder(Path.Combine("stubs", "LocaleServer"))).AbsoluteUri;
		LocalisationManager.ServerUrl = server;
		PageUpdater.ServerUrl = server;
		MenuScenes.Register();
		GameScenes.Register();
	}

	/// <summary>Loads FirstScene unless a scene is loaded already.</summary>
	public static void Launch()
	{
		if (string.IsNullOrEmpty(Host.ActiveScene))
			Host.LoadScene(FirstScene);
	}

	/// <summary>Runs the commands in order; stops at quit or when the app closes.</summary>
	public static void RunScript(IEnumerable<string> lines)
	{
		foreach (string raw in lines)
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				break;
			if (Host.Quit)
			{
				Host.Print("[player] application quit");
				return;
			}
		}
		Host.Print("[player] end of script");
	}

	/// <summary>One command; false for quit.</summary>
	public static bool Run(params string[] words)
	{
		Host.Print("> " + string.Join(" ", words));
		switch (words[0])
		{
			// Device settings, read when the app (or the scene) asks for them.
			case "locale": Host.DeviceLocale = words[1]; return true;
			case "permissions": Host.PermissionsGranted = words[1] != "refused"; return true;
			case "free-disk": long bytes; Host.FreeDiskBytes = long.TryParse(words[1], out bytes) ? bytes : null; return true;
			case "offline": Host.Reachability = NetworkReachability.NotReachable; return true;
			case "online": Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; return true;
			case "data": Data(); return true;
		}
		Launch();
		switch (words[0])
		{
			case "wait": Run(Number(words[1])); break;
			case "tap": Tap(words[1]); break;
			case "drag": Drag(words[1], words[2], words.Length > 3 ? Number(words[3]) : 0.5f); break;
			case "trace": Trace(); break;
			case "back": Host.PressKey(KeyCode.Escape); Frame(); break;
			case "dialog": Host.AnswerDialog(words[1] == "ok"); Frame(); break;
			case "app-pause": Host.AppPause(true); Frame(); break;
			case "app-resume": Host.AppPause(false); Frame(); break;
			case "show": Show(words[1]); break;
			case "type": Host.KeyboardType(string.Join(" ", words, 1, words.Length - 1)); Frame(); break;
			case "keyboard": Host.KeyboardClose(words[1] == "done"); Frame(); break;
			case "quit": return false;
			default: Host.Print("[player] unknown command " + words[0]); break;
		}
		return true;
	}

	public static void Tap(string target)
	{
		Vector2? point = ScreenPoint(target);
		if (point == null)
			return;
		Host.TouchDown(point.Value);
		Frame();
		Host.TouchUp();
		// The release frame, then a few for what the button starts (UISendMessageOnClick acts a frame later).
		Run(0.1f);
	}

	public static void Drag(string from, string to, float seconds)
	{
		Vector2? a = ScreenPoint(from), b = ScreenPoint(to);
		if (a == null || b == null)
			return;
		int steps = Math.Max(1, (int)(seconds / Host.DeltaTime));
		Host.TouchDown(a.Value);
		Frame();
		for (int i = 1; i <= steps; i++)
		{
			Host.TouchMove(Vector2.Lerp(a.Value, b.Value, (float)i / steps));
			Frame();
		}
		Host.TouchUp();
		Frame();
	}

	/// <summary>
	/// Drags along the active GestureShape: through the middles of the touch mesh's vertex pairs, in steps of
	/// 2% of its U coordinate (the shape counts only hits a little ahead of its progress), then lifts.
	/// </summary>
	public static void Trace()
	{
		GestureShape shape = UnityEngine.Object.FindObjectOfType<GestureShape>();
		MeshCollider collider = shape != null ? shape.touchCollider as MeshCollider : null;
		if (collider == null || collider.sharedMesh == null)
		{
			Host.Print("[player] no gesture shape to trace");
			return;
		}
		Camera cam = shape.renderCam != null ? shape.renderCam : Camera.main;
		Vector3[] vertices = collider.sharedMesh.vertices;
		Vector2[] uv = collider.sharedMesh.uv;
		List<Vector3> points = new List<Vector3>();
		List<float> us = new List<float>();
		for (int i = 0; i + 1 < vertices.Length; i += 2)
		{
			points.Add(collider.transform.TransformPoint((vertices[i] + vertices[i + 1]) / 2));
			us.Add((uv[i].x + uv[i + 1].x) / 2);
		}
		bool down = false;
		for (float u = 0.02f; u <= 1.001f; u += 0.02f)
		{
			int k = 1;
			while (k < us.Count - 1 && us[k] < u)
				k++;
			float t = Mathf.Clamp01((u - us[k - 1]) / Math.Max(1e-6f, us[k] - us[k - 1]));
			Vector3 screen = cam.WorldToScreenPoint(Vector3.Lerp(points[k - 1], points[k], t));
			if (down)
				Host.TouchMove(new Vector2(screen.x, screen.y));
			else
				Host.TouchDown(new Vector2(screen.x, screen.y));
			down = true;
			Frame();
		}
		Run(2, () => shape == null || shape.isComplete);
		Host.TouchUp();
		Frame();
		Host.Print("[player] traced " + (shape == null || shape.isComplete ? "to the end" : shape.CurrentPercentage.ToString("0") + "%"));
	}

	/// <summary>What the screen shows of an object: whether it is active and on screen, the texts and sprites on it and its active children.</summary>
	public static void Show(string name)
	{
		GameObject go = GameObject.Find(name);
		Vector2? p = go != null ? ScreenPoint(go) : null;
		if (p == null || p.Value.x < 0 || p.Value.y < 0 || p.Value.x > Host.ScreenWidth || p.Value.y > Host.ScreenHeight)
		{
			Host.Print("[show] " + name + (go == null ? ": not shown" : ": off screen"));
			return;
		}
		Host.Print("[show] " + name + ": shown at " + go.transform.position);
		foreach (TextMesh text in go.GetComponentsInChildren<TextMesh>())
			Host.Print("[show]   " + text.gameObject.name + ": \"" + text.text + "\"");
		foreach (tk2dSprite sprite in go.GetComponentsInChildren<tk2dSprite>())
			Host.Print("[show]   " + sprite.gameObject.name + ": sprite " + sprite.CurrentSprite.name);
	}

	/// <summary>What the game's database holds: the profile slots, then each pup with progress (specials, badges, achievements).</summary>
	public static void Data()
	{
		SQLite.SQLiteConnection db = GameData.DB;
		List<UProfile> profiles = db.Table<UProfile>().ToList();
		List<LevelScoreData> levels = db.Table<LevelScoreData>().ToList();
		List<BadgeData> badges = db.Table<BadgeData>().ToList();
		List<AchievementData> achievements = db.Table<AchievementData>().ToList();
		Host.Print("[data] profile slots [" + string.Join(" ", profiles.Select(p => p.SlotId)) + "]");
		foreach (PuppyScoreData pup in db.Table<PuppyScoreData>().ToList())
		{
			List<LevelScoreData> own = levels.Where(l => l.PuppyScoreDataId == pup.Id).ToList();
			int specials = own.Count(l => l.SpecialObjectCollected), badgeCount = badges.Count(b => own.Any(l => l.Id == b.LevelScoreDataId));
			List<int> earned = achievements.Where(a => a.PuppyId == pup.Id).Select(a => a.AchievementId).OrderBy(i => i).ToList();
			if (specials + badgeCount + earned.Count > 0)
				Host.Print("[data]   slot " + profiles.First(p => p.Id == pup.UProfileId).SlotId + " " + pup.PuppyName + ": specials " + specials + ", badges " + badgeCount + ", achievements [" + string.Join(" ", earned) + "]");
		}
	}

	/// <summary>"x,y" in pixels, or the screen point of the active object of that name.</summary>
	public static Vector2? ScreenPoint(string target)
	{
		string[] xy = target.Split(',');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			return new Vector2(x, y);
		GameObject go = GameObject.Find(target);
		if (go == null)
		{
			Host.Print("[player] no active object " + target);
			return null;
		}
		return ScreenPoint(go);
	}

	/// <summary>The screen point of go through the camera that renders its layer.</summary>
	static Vector2 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();
		Vector3 p = (cam != null ? cam : Camera.main).WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	/// <summary>One frame, then (at Speed above 0) a pause until the clock catches up with game time.</summary>
	public static void Frame()
	{
		Host.Frame();
		double ahead = Speed > 0 ? Host.Now / Speed - clock.Elapsed.TotalSeconds : 0;
		if (ahead > 0)
			System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
	}

	/// <summary>Frames for that many seconds, until the condition holds, or until the application quit.</summary>
	public static void Run(float seconds, Func<bool> until = null)
	{
		float end = Host.Now + seconds - 1e-4f;
		while (Host.Now < end && !Host.Quit && (until == null || !until()))
			Frame();
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>A folder of the project, looked for above the working directory and above the program.</summary>
	static string FindFolder(string relative)
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, relative)))
					return Path.Combine(dir.FullName, relative);
		return Path.GetFullPath(relative);
	}
}
