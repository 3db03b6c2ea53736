// The start: hosts a scene as Unity would. Reads commands from standard input, a line at a time,
// runs one second of frames after each, and prints one line of state (with the rider's highest point in that second).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const int FramesPerSecond = 60;

	public static void Main (string[] args)
	{
		// These defaults match those of Play.Start, so the command line and the tests build the
		// same scene.
		int difficulty = 1, testRoad = -1;
		bool desert = false, mover = false, moverTest = false;
		// An option that takes a value reads the next argument; a missing value throws
		// IndexOutOfRangeException, and a non-number throws FormatException.
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--difficulty")
				difficulty = int.Parse (args [++i]);
			else if (args [i] == "--test-road")
				testRoad = int.Parse (args [++i]);
			else if (args [i] == "--desert")
				desert = true;
			else if (args [i] == "--mover")
				mover = true;
			else if (args [i] == "--mover-test")
				moverTest = true;
			else
				throw new ArgumentException ("unknown option " + args [i]);
		}
		// Either mover flag picks the mover scene, and the difficulty, desert and test-road
		// options then go unused.
		MonoBehaviour scene = mover || moverTest ? Scene.BuildMover (moverTest) : Scene.Build (difficulty, desert, testRoad);
		// One frame before the first command, as Play.Start does.
		Host.Frame (1f / FramesPerSecond);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Command (scene, line.Trim ());
			// Peak starts at 0, so a rider who stays below 0 for the whole second still reports 0.
			float peak = 0;
			for (int frame = 0; frame < FramesPerSecond; frame++) {
				Host.Frame (1f / FramesPerSecond);
				if (scene is PathManagerMy pm)
					peak = Math.Max (peak, pm.character.transform.localPosition.y);
			}
			Console.WriteLine (State (scene, peak));
		}
	}

	// Keys and swipes for the device; any other word, with an optional number, broadcast as the game's triggers send it.
	public static void Command (MonoBehaviour scene, string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		if (new[] { "left", "right", "up", "down" }.Contains (words [0])) {
			Input.key = words [0];
			return;
		}
		// Substring (6) drops "swipe-"; an unknown direction gives a swipe of no length.
		if (words [0].StartsWith ("swipe-")) {
			Swipe (words [0].Substring (6));
			return;
		}
		object value = null;
		if (words.Length > 1)
			value = int.TryParse (words [1], out int number) ? (object)number : float.Parse (words [1], CultureInfo.InvariantCulture);
		// A word that no component handles does nothing, instead of logging an error.
		scene.BroadcastMessage (words [0], value, SendMessageOptions.DontRequireReceiver);
	}

	// A finger down, moved 100 pixels that way, and up: three frames.
	static void Swipe (string direction)
	{
		var from = new Vector2 (200, 200);
		var to = new Vector2 (from.x + (direction == "right" ? 100 : direction == "left" ? -100 : 0), from.y + (direction == "up" ? 100 : direction == "down" ? -100 : 0));
		// One frame per phase, so the scene sees Began, Moved and Ended in order. These three
		// frames come before the command's 60.
		foreach (var touch in new[] { new Touch { phase = TouchPhase.Began, position = from }, new Touch { phase = TouchPhase.Moved, position = to }, new Touch { phase = TouchPhase.Ended, position = to } }) {
			Input.touches = new[] { touch };
			Host.Frame (1f / FramesPerSecond);
		}
	}

	static string State (MonoBehaviour scene, float peak)
	{
		var f = CultureInfo.InvariantCulture;
		if (scene is PathManagerMy pm) {
			int[] counts = Scene.Counts (pm);
			// The indices are not in field order: peak is 16 and the Player's position is 17.
			return string.Format (f, "t={0:0.00} at={17} lane={1} speed={2:0.00} distance={3} height={4:0.00} peak={16:0.00} jumping={5} sliding={6} falling={7} roads={8} terrain={9} firstPerson={10} camera={11} obstacles={12} coins={13} perks={14} ramps={15}",
				Time.time, pm.PathNumber, pm.Speed, pm.LevelDistanceInt, pm.character.transform.localPosition.y, pm.Jumping, pm.Sliding, pm.Falling,
				string.Join (",", Scene.Roads (pm).Select (r => r.name.Replace ("(Clone)", ""))), pm.TerrainChoice, pm.InFirstPersonView,
				pm.CameraMainGO.transform.localPosition, counts [0], counts [1], counts [2], counts [3], peak, pm.Player.transform.position);
		}
		// Any scene that is not a PathManagerMy or a SWpathmoverTest must be a SWpathmover, or
		// this cast throws.
		hoMove move = scene is SWpathmoverTest test ? test.PlayerHoMove : ((SWpathmover)scene).PlayerHoMove;
		return string.Format (f, "t={0:0.00} position={1} speed={2:0.00}", Time.time, move.transform.position, move.speed);
	}
}
