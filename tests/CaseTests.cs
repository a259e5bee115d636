/*
 * Builds a demo scene, drives it by frames, taps and loot drops, then checks case state, coins,
 * gems, powerup unlocks and the case-over panel. Every test starts from DemoScene.Build and reads
 * the scene's static state, so tests must not run side by side. A case takes twelve frames to
 * settle, and interaction stays off until then. Most tests therefore open with Frames(12) before
 * tapping.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is the stand-in's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CaseTests {

	/// <summary>
	/// Each axis is compared after rounding to three decimals, so small float drift from matrix
	/// math still passes.
	/// </summary>
	internal static void AssertNear(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	/// <summary>
	/// Gives null when Toasts holds no Text, which the tests read as no toast shown.
	/// </summary>
	internal static string CurrentToast(DemoScene scene) {
		return scene.Toasts.GetComponentInChildren<Text>()?.text;
	}

	[Fact]
	public void ACaseIsScrewedInPlayedOutAndFollowedByOneWithItsPayoutAsCoins() {
		var scene = DemoScene.Build();
		// One frame in, the case is still arriving and taps are ignored; interaction turns on by
		// frame twelve.
		scene.Frames(1);
		var first = scene.Case;
		Assert.False(scene.Game.InteractionEnabled);
		scene.Frames(11);
		Assert.True(scene.Game.InteractionEnabled);
		AssertNear(Vector3.zero, first.transform.position);
		AssertNear(Vector3.forward, first.transform.rotation * Vector3.forward);

		// One tap spends one of the 40 starting coins, leaving 39, and spawns exactly one loot
		// object.
		scene.Tap();
		Assert.Equal(39, first.State.Coins);
		Assert.Single(first.GetComponentsInChildren<LootOnContact>());
		scene.DropLoot();
		scene.Frames(200);
		Assert.True(first.State.IsCaseOver());
		// Once the case is over a tap spends nothing, so coins stay at 39.
		scene.Tap();
		Assert.Equal(39, first.State.Coins);

		scene.Game.StartNextCase();
		var second = scene.Case;
		Assert.Equal(2, second.State.CaseNumber);
		// Going by the test's name, this single coin is the first case's payout carried over as
		// the new stake.
		Assert.Equal(1, second.State.Coins);
		scene.Frames(12);
		// Relies on the stub's == treating a destroyed object as null, so this checks that the
		// first case was destroyed.
		Assert.True(first == null);
		AssertNear(Vector3.zero, second.transform.position);
	}

	[Fact]
	public void ATapWithNoCoinsLeftOrWhileInteractionIsOffSpawnsNothing() {
		var scene = DemoScene.Build();
		// At frame two interaction is still off, so this tap is ignored; ten more frames turn it
		// on, but then coins are zero.
		scene.Frames(2);
		scene.Tap();
		scene.Frames(10);
		scene.Case.State.Coins = 0;
		scene.Tap();
		Assert.Equal(0, scene.Case.State.CoinsSpent);
		Assert.Empty(scene.Case.GetComponentsInChildren<LootOnContact>());
	}

	[Fact]
	public void CoinsInTheCollectorPayOutAndGemsAddGemsWithTheirEffects() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		var collector = scene.Case.GetComponentsInChildren<Collider>().First(c => c.CompareTag("Looter"));
		scene.Tap();
		scene.Tap();
		// A trigger from a collider that is not the Looter leaves the coin in play, so both coins
		// still count.
		scene.Case.GetComponentInChildren<LootOnContact>().gameObject.SendMessage("OnTriggerEnter", new GameObject("Wall", typeof(Collider)).GetComponent<Collider>());
		Assert.Equal(2, scene.Case.GetComponentsInChildren<LootOnContact>().Length);

		scene.DropLoot();
		Assert.Equal(2, scene.Case.State.PayoutCollected);
		// 1.0201 is 1.01 × 1.01: two coins each grew x and z by 1%, while y stays 1.
		AssertNear(new Vector3(1.0201f, 1, 1.0201f), collector.transform.localScale);
		Assert.Equal(2, Object.FindObjectsOfType<AudioSource>(false).Count(s => s.isPlaying && s.clip.name == "coin"));

		// Parenting a fresh gem to the case puts a gem in play without reaching a payout goal;
		// payout stays at 2 after it is taken.
		Object.Instantiate(scene.Case.GetComponentInChildren<SpawnGems>().GemPrefab).transform.SetParent(scene.Case.transform);
		scene.DropLoot();
		Assert.Equal(1, scene.Game.Gems);
		Assert.Equal(1, scene.Highscore.GetScore("Gems"));
		Assert.Equal(2, scene.Case.State.PayoutCollected);
		Assert.Empty(scene.Case.GetComponentsInChildren<LootOnContact>());
	}

	[Fact]
	public void AGemSpawnsAtEachPayoutGoalOnceTheLastIsTaken() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		var spawner = scene.Case.GetComponentInChildren<SpawnGems>();
		// 24 is one short of the first goal of 25, so no gem yet.
		scene.Case.State.PayoutCollected = 24;
		scene.Frames(1);
		Assert.Empty(spawner.GetComponentsInChildren<LootOnContact>());

		scene.Case.State.PayoutCollected = 25;
		scene.Frames(1);
		Assert.True(Assert.Single(spawner.GetComponentsInChildren<LootOnContact>()).IsGem);
		Assert.False(spawner.Indicator.activeSelf);
		scene.DropLoot();
		scene.Frames(1);
		// After the first goal of 25 the next lies 50 further on, at 75.
		Assert.Equal(25 + 2 * 25, spawner.CurrentGemGoal);
		Assert.True(spawner.Indicator.activeSelf);
	}

	[Fact]
	public void PowerupsSpawnAsCoinsAreSpentWithAFillBar() {
		var scene = DemoScene.Build();
		// Setting a gem before the case is built unlocks powerups from the start.
		scene.Game.Gems = 1;
		scene.Frames(12);
		var spawner = scene.Case.GetComponentInChildren<SpawnPowerup>();
		for (int i = 0; i < 4; i++) {
			scene.Tap();
		}
		scene.Frames(1);
		// Four of five coins spent gives 4 / 5 = 0.8 fill; the fifth tap spawns the powerup and
		// the interval rises to 6.
		Assert.Equal(0.8f, scene.Case.GetComponentInChildren<Image>().fillAmount, 3);
		Assert.Empty(spawner.GetComponentsInChildren<LootOnContact>());

		scene.Tap();
		scene.Frames(1);
		Assert.Single(spawner.GetComponentsInChildren<LootOnContact>());
		Assert.False(spawner.Indicator.activeSelf);
		Assert.Equal(6, spawner.CoinSpendInterval);
	}

	[Fact]
	public void PowerupsUnlockWithTheNextGemAfterAPreviewAndWithAToast() {
		var scene = DemoScene.Build();
		var triangle = MeshTests.Triangle();
		// The prefab is edited before frames run, so the case built from it carries the triangle
		// meshes.
		scene.Game.CasePrefab.GetComponentsInChildren<SpawnPowerup>()[0].PowerupPrefab.GetComponent<MeshFilter>().sharedMesh = triangle;
		scene.Game.CasePrefab.GetComponentsInChildren<MeshUnlockablePreview>()[0].MeshOverride = triangle;
		scene.Frames(12);
		var unlock = scene.Case.GetComponentInChildren<UnlockByGameProgress>();
		Assert.Null(unlock.GetComponentInChildren<SpawnPowerup>());
		var preview = unlock.GetComponentInChildren<MeshFilter>();
		// The preview shows six vertices, against the triangle's three.
		Assert.Equal(6, preview.sharedMesh.vertices.Length);

		scene.Game.Gems = 1;
		scene.Frames(2);
		Assert.NotNull(unlock.GetComponentInChildren<SpawnPowerup>());
		// The preview was destroyed on unlock, and == reports it as null.
		Assert.True(preview == null);
		Assert.Equal("Powerups unlocked!", CurrentToast(scene));
	}

	[Fact]
	public void WithoutUnlockDuringPlayPowerupsStayLocked() {
		var scene = DemoScene.Build();
		scene.Game.CasePrefab.GetComponentsInChildren<UnlockByGameProgress>()[0].AllowUnlockDuringPlay = false;
		scene.Frames(12);
		scene.Game.Gems = 1;
		scene.Frames(2);
		// Only the unlock object's own Transform remains: no powerup spawned and no preview.
		Assert.Single(scene.Case.GetComponentInChildren<UnlockByGameProgress>().GetComponentsInChildren<Transform>());
		Assert.Null(CurrentToast(scene));
	}

	[Fact]
	public void ACaseBelowTheCaseThresholdStaysLockedWithoutPreviewAndTheNextStartsUnlocked() {
		var scene = DemoScene.Build();
		// With a threshold of 2, case 1 stays locked even with a gem, and shows no preview.
		scene.Game.CasePrefab.GetComponentsInChildren<UnlockByGameProgress>()[0].CaseThreshold = 2;
		scene.Game.Gems = 1;
		scene.Frames(12);
		Assert.Single(scene.Case.GetComponentInChildren<UnlockByGameProgress>().GetComponentsInChildren<Transform>());

		// No coins and no time left make the case over, so StartNextCase moves on to case 2.
		scene.Case.State.Coins = 0;
		scene.Case.State.TimeLeft = 0;
		scene.Game.StartNextCase();
		scene.Frames(12);
		Assert.NotNull(scene.Case.GetComponentInChildren<SpawnPowerup>());
		Assert.Null(CurrentToast(scene));
	}

	[Fact]
	public void TheCaseOverPanelShowsAfterItsDelayWithTheSummary() {
		var scene = DemoScene.Build();
		scene.Frames(12);
		scene.Tap();
		scene.Case.State.PayoutCollected = 50;
		// 0.05 s left ends the case within a few frames, yet the panel waits its delay: hidden
		// after ten frames, shown after four more.
		scene.Case.State.TimeLeft = 0.05f;
		scene.Frames(10);
		Assert.False(scene.Panel.activeSelf);
		scene.Frames(4);
		Assert.True(scene.Panel.activeSelf);
		// +25% is (50 − 40) / 40: coins from 40 at start to 50 at end.
		Assert.Equal("Level 1 complete!\nCoins at start: 40\nCoins at end: 50 (+25%)", scene.Panel.GetComponentInChildren<Text>().text);

		scene.Game.StartNextCase();
		scene.Frames(1);
		Assert.False(scene.Panel.activeSelf);
	}
}
