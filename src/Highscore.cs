/*
 * Stores named integer scores in PlayerPrefs and keeps a per-name cache in memory, so each name is
 * read from PlayerPrefs at most once. GetScore fills the cache on its first read. SetScore
 * compares against that value, writes to PlayerPrefs only when it differs, and then updates the
 * cache. SetScoreIfGreater builds on both. Start must run before any other call, and every name
 * passed in must be listed in ScoreNames, because the cache arrays are sized and indexed by that
 * list.
 */
using System.Linq;
using UnityEngine;

public class Highscore : MonoBehaviour {

	public string[] ScoreNames;

	/// <summary>
	/// Parallel to ScoreNames: a flag marks whether the matching MemoryScores slot has been loaded
	/// or set yet.
	/// </summary>
	private bool[] ScoresInMemory;
	private int[] MemoryScores;


	private void Start() {
		ScoresInMemory = new bool[ScoreNames.Length];
		MemoryScores = new int[ScoreNames.Length];
	}

	public int GetScore(string scoreName) {
		if (isInMemory(scoreName)) {
			return memorizedScore(scoreName);
		}
		
		int score = PlayerPrefs.GetInt(internalScoreName(scoreName), defaultValue: 0);
		memorizeScore(scoreName, score);
		return score;
	}

	public void SetScore(string scoreName, int score) {
		// GetScore also caches the stored value, so an unchanged score never reaches
		// PlayerPrefs.SetInt.
		if (GetScore(scoreName) != score) {
			PlayerPrefs.SetInt(internalScoreName(scoreName), score);
		}
		memorizeScore(scoreName, score);
	}

	public bool SetScoreIfGreater(string scoreName, int score) {
		// Only a strictly higher value counts. With 10 stored, 12 is written and returns true,
		// while 10 returns false.
		if (GetScore(scoreName) < score) {
			SetScore(scoreName, score);
			return true;
		}
		return false;
	}

	public void SetAllToZero() {
		foreach (string name in ScoreNames) {
			SetScore(name, 0);
		}
	}

	/// <summary>
	/// A linear search by exact string match that returns -1 for an unlisted name. The cache
	/// accessors index with the result unchecked.
	/// </summary>
	private int getScoreIndex(string scoreName) {
		for (int i = 0; i < ScoreNames.Length; i++) {
			if (ScoreNames[i].Equals(scoreName)) return i;
		}
		return -1;
	}

	private bool isDeclaredName(string scoreName) {
		return getScoreIndex(scoreName) != -1;
	}

	private bool isInMemory(string scoreName) {
		return ScoresInMemory[getScoreIndex(scoreName)];
	}

	private int memorizedScore(string scoreName) {
		return MemoryScores[getScoreIndex(scoreName)];
	}

	private void memorizeScore(string scoreName, int score) {
		int i = getScoreIndex(scoreName);
		ScoresInMemory[i] = true;
		MemoryScores[i] = score;
	}

	private static string internalScoreName(string externalScoreName) {
		// Prefixes the key, so "Coins" is stored as "Highscore_Coins".
		return "Highscore_" + externalScoreName;
	}

	public override string ToString() {
		string[] scoreStrings = new string[ScoreNames.Length];
		for (int i = 0; i < ScoreNames.Length; i++) {
			scoreStrings[i] = string.Format("{0}: {1}", ScoreNames[i], GetScore(ScoreNames[i]));
		}
		return string.Format("[Highscore] {0}", string.Join(", ", scoreStrings));
	}
}
