// The start: plays two cases through the host's part in DemoScene and prints what the game shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		playCase(scene, 1, waitBeforePlaying: 6f, taps: 30);
		Console.WriteLine("Next case button pressed");
		scene.Game.StartNextCase();
		scene.Frames(12);
		playCase(scene, 2, waitBeforePlaying: 0f, taps: int.MaxValue);
		Console.WriteLine(scene.Highscore);
		Console.WriteLine("Sounds played: " + string.Join(", ", scene.SoundsPlayed.Select(s => s.Key + " x" + s.Value)));
	}

	private static void playCase(DemoScene scene, int caseNumber, float waitBeforePlaying, int taps) {
		CaseState state = scene.Case.State;
		Console.WriteLine("Case {0} screwed in: coins {1}, payout {2}, gems {3}, time left {4:F1} s",
			state.CaseNumber, state.Coins, state.PayoutCollected, scene.Game.Gems, state.TimeLeft);
		scene.Frames((int)(waitBeforePlaying / DemoScene.FrameTime));

		// One tap a frame while coins last; whatever falls reaches the collector a frame later.
		for (int i = 0; i < taps && state.CanPayForCoin; i++) {
			scene.Tap();
			scene.Frames(1);
			scene.DropLoot();
		}
		Console.WriteLine("  tapped: coins {0}, spent {1}, payout {2}, gems {3}, time left {4:F1} s",
			state.Coins, state.CoinsSpent, state.PayoutCollected, scene.Game.Gems, state.TimeLeft);

		Input.acceleration = new Vector3(0.3f * caseNumber, 0, 0);
		while (!scene.Panel.activeSelf) {
			scene.Frames(1);
			scene.DropLoot();
		}
		scene.Frames(1);
		Console.WriteLine("  tilted {0}: gravity {1}", Input.acceleration.x, Physics.gravity);
		Console.WriteLine("  time is up, case over panel shows:");
		Console.WriteLine("    " + scene.Panel.GetComponentInChildren<Text>().text.Replace("\n", "\n    "));
	}
}
