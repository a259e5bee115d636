/*
 * Checks the HUD: stored highscores, record effects, toast timing and queueing, tips, low-coin and
 * low-time sounds, the sound-effect pool and tilt-driven gravity. Most tests build the demo scene
 * and advance frames. The highscore test instead uses a bare Host scene and reads PlayerPrefs,
 * which the stub keeps in memory for the whole run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static CaseTests;

public class HudTests {

	[Fact]
	public void HighscoresAreStoredRaisedOnlyByGreaterScoresResetAndPrinted() {
		Host.NewScene();
		var highscore = new GameObject("HUD").AddComponent<Highscore>();
		highscore.ScoreNames = new[] { "Coins", "Gems" };
		// A frame passes before the scores are used.
		Host.Frame(0.1f);
		highscore.SetScore("Coins", 5);
		// An equal score is not greater, so it returns false; 2 beats the stored 0 for Gems.
		Assert.False(highscore.SetScoreIfGreater("Coins", 5));
		Assert.True(highscore.SetScoreIfGreater("Gems", 2));
		Assert.Equal("[Highscore] Coins: 5, Gems: 2", highscore.ToString());

		var later = new GameObject("Later HUD").AddComponent<Highscore>();
		later.ScoreNames = highscore.ScoreNames;
		Host.Frame(0.1f);
		// The second HUD reads 5 saved by the first, because both share PlayerPrefs within this
		// scene.
		Assert.Equal(5, later.GetScore("Coins"));
		later.SetAllToZero();
		Assert.Equal(0, PlayerPrefs.GetInt("Highscore_Gems", -1));
	}

	[Fact]
	public void TheFirstCoinRecordIsNotCelebratedAndALaterOneIs() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		var effects = scene.Highscore.GetComponent<HighscoreHudEffects>();
		Assert.Equal("[Highscore] Coins: 40, Cases: 1, Gems: 0", scene.Highscore.ToString());
		// The first record of 40 coins adds no confetti, so the spawnpoint holds only its own
		// Transform.
		Assert.Single(effects.CoinConfettiSpawnpoint.GetComponentsInChildren<Transform>());

		scene.Case.State.PayoutCollected = 50;
		scene.Case.State.TimeLeft = 0;
		Color original = effects.CoinText.color;
		scene.Game.StartNextCase();
		Assert.Equal("[Highscore] Coins: 50, Cases: 2, Gems: 0", scene.Highscore.ToString());
		// 50 beats the stored 40, so one confetti object spawns and the coin text flashes,
		// reverting after eleven frames.
		Assert.Equal(2, effects.CoinConfettiSpawnpoint.GetComponentsInChildren<Transform>().Length);
		Assert.NotEqual(original, effects.CoinText.color);
		scene.Frames(11);
		Assert.Equal(original, effects.CoinText.color);

		var updater = scene.Highscore.GetComponent<HighscoreUpdater>();
		original = effects.GemText.color;
		scene.Game.Gems = 1;
		// Two gem notifications three frames apart still leave the gem text back at its colour
		// fifteen frames later.
		updater.NotifyGemLooted();
		scene.Frames(3);
		scene.Game.Gems = 2;
		updater.NotifyGemLooted();
		scene.Frames(15);
		Assert.Equal(original, effects.GemText.color);
	}

	[Fact]
	public void AToastShowsFadesAndExpiresBeforeTheNextQueuedOne() {
		var scene = DemoScene.Build();
		scene.Toasts.MakeToast("first");
		scene.Toasts.QueueToast("second");
		var text = scene.Toasts.GetComponentInChildren<UnityEngine.UI.Text>();
		scene.Frames(25);
		// Twenty-five frames in, the first toast is half faded; seven more expire it and the
		// queued one shows.
		Assert.Equal(0.5f, text.color.a, 2);
		Assert.Equal("first", CurrentToast(scene));
		scene.Frames(7);
		Assert.Equal("second", CurrentToast(scene));
	}

	[Fact]
	public void AToastIsRefusedWhileOneShowsAndAPermanentOneClearsTheQueue() {
		var scene = DemoScene.Build();
		Assert.True(scene.Toasts.MakeToastIfNoneActive("first"));
		// Refused because "first" is still showing.
		Assert.False(scene.Toasts.MakeToastIfNoneActive("refused"));
		scene.Toasts.QueueToast("queued");
		scene.Toasts.MakePermanentToast("permanent");
		scene.Frames(40);
		var permanent = Assert.Single(scene.Toasts.GetComponentsInChildren<UnityEngine.UI.Text>());
		Assert.Equal("permanent", permanent.text);
		// Destroying the Text's parent removes the permanent toast; the queued one was cleared, so
		// nothing follows.
		Object.Destroy(permanent.transform.parent.gameObject);
		scene.Frames(1);
		Assert.Null(CurrentToast(scene));
	}

	[Fact]
	public void TipsComeAfterFiveIdleSecondsOnTheFirstCaseAndForGemsAtItsEnd() {
		var scene = DemoScene.Build();
		// Fifty idle frames give no tip; by frame 55 the tap tip shows.
		scene.Frames(50);
		Assert.Null(CurrentToast(scene));
		scene.Frames(5);
		Assert.Equal("Tap here to drop coins.", CurrentToast(scene));
		scene.Frames(40);
		scene.Case.State.TimeLeft = 0;
		scene.Game.StartNextCase();
		Assert.Equal("Score enough coins to spawn gems, they are important!", CurrentToast(scene));
	}

	[Fact]
	public void AnUntakenGemIsTippedBeforeUnspentCoins() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		scene.Tap();
		// 25 payout spawns a gem that is never taken, so the gem tip wins over the one for unspent
		// coins.
		scene.Case.State.PayoutCollected = 25;
		scene.Case.State.TimeLeft = 0;
		scene.Frames(1);
		scene.Game.StartNextCase();
		Assert.Equal("Take gems by hitting them with coins.", CurrentToast(scene));
	}

	[Fact]
	public void TheLowCoinSoundPlaysAtThreeTwoAndOneAndNeverAtZero() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		scene.Case.State.Coins = 5;
		var heard = new List<int>();
		// Starting from 5, five taps leave 4, 3, 2, 1 and 0 coins; the sound plays at 3, 2 and 1
		// only.
		for (int tap = 0; tap < 5; tap++) {
			int before = scene.SoundsPlayed.GetValueOrDefault("low coins");
			scene.Tap();
			scene.Frames(3);
			if (scene.SoundsPlayed.GetValueOrDefault("low coins") > before) {
				heard.Add(scene.Case.State.Coins);
			}
		}
		Assert.Equal(new[] { 3, 2, 1 }, heard);
	}

	[Fact]
	public void TheLowTimeWarningPlaysUnderItsThresholdAndStopsWhenTheCaseIsOver() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		var ticking = scene.Highscore.GetComponent<PlaySoundOnLowTime>().Source;
		// 5.25 s left starts above the threshold and drops below it within four frames.
		scene.Case.State.TimeLeft = 5.25f;
		scene.Frames(2);
		Assert.False(ticking.isPlaying);
		scene.Frames(2);
		Assert.True(ticking.isPlaying);
		scene.Case.State.TimeLeft = 0;
		scene.Frames(1);
		Assert.False(ticking.isPlaying);
	}

	[Fact]
	public void SoundEffectsPlayOnTheFirstIdleSourceAndAreDroppedWhenAllAreBusy() {
		var scene = DemoScene.Build();
		scene.Frames(1);
		var clips = Enumerable.Range(0, 6).Select(i => AudioClip.Create("clip " + i, 44100, 1, 44100, false)).ToList();
		clips.ForEach(SoundEffectManager.Instance.Play);
		var playing = Object.FindObjectsOfType<AudioSource>(false).Where(s => s.isPlaying).Select(s => s.clip).ToList();
		// Five idle sources take the first five clips; the sixth finds none idle and is dropped.
		Assert.Equal(clips.Take(5), playing);
	}

	[Fact]
	public void GravityFollowsTheTiltWhileInteractionIsOn() {
		var scene = DemoScene.Build();
		Input.acceleration = new Vector3(1, 0, 0);
		scene.Frames(1);
		// The tilt is ignored before interaction turns on; from frame twelve gravity is 9.81 along
		// the tilt.
		AssertNear(new Vector3(0, -9.81f, 0), Physics.gravity);
		scene.Frames(11);
		AssertNear(new Vector3(9.81f, 0, 0), Physics.gravity);
	}
}
