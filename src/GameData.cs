using UnityEngine;

namespace Game {

	/// <summary>
	/// Contains all the information necessary to save.
	/// Saved/Loaded via PlayerPrefs.
	/// </summary>
	public static class GameData {

		/// <summary>
		/// Highest level the user unlocked.
		/// </summary>
		public static int highestLevel { get; private set; }

		/// <summary>
		/// Whether no level has been won or lost since the game started.
		/// </summary>
		public static bool firstPlay { get; private set; }

		/// <summary>
		/// Whether the game data has been initialized.
		/// </summary>
		public static bool inited { get; private set; }

		/// <summary>
		/// The last played level.
		/// </summary>
		public static int prevPlayedLevel { get; private set; }

		/// <summary>
		/// Whether the user won the previous match.
		/// </summary>
		public static bool didWinPrevLevel { get; private set; }

		private static string __highestLevelKey = "__level__";

		/// <summary>
		/// Always call this before using anything from this static class
		/// </summary>
		public static void Init() {
			if (inited) { return; }
			inited = true;

			firstPlay = true;
			highestLevel = PlayerPrefs.GetInt(__highestLevelKey, 1);
			prevPlayedLevel = -1;
		}

		public static int GetBestStrokesForLevel(int level) {
			return PlayerPrefs.GetInt(GetStrokesKey(level), -1);
		}

		public static void Reset() {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt(__highestLevelKey, 1);
			PlayerPrefs.Save();
		}

		public static void OnWin(int level, int numStrokes) {
			prevPlayedLevel = level;
			didWinPrevLevel = true;

			var save = false;

			var bestStrokes = GetBestStrokesForLevel(level);
			if (numStrokes < bestStrokes || bestStrokes <= 0) {
				PlayerPrefs.SetInt(GetStrokesKey(level), numStrokes);
				save = true;
			}

			level += 1;
			if (level > highestLevel) {
				highestLevel = level;
				PlayerPrefs.SetInt(__highestLevelKey, highestLevel);
				save = true;
			}

			if (save) {
				PlayerPrefs.Save();
			}

			firstPlay = false;
		}

		public static void OnLose(int level) {
			prevPlayedLevel = level;
			firstPlay = false;
			didWinPrevLevel = false;
		}

		private static string GetStrokesKey(int levelNum) {
			return "__strokes_level_" + levelNum.ToString() + "__";
		}

	}

}
