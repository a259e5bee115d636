// The host's part, done in code since no Unity is here: the scene a Unity scene would hold, its
// frames, and the player's taps, the loot's contacts with the collector and the button presses.
// Every rule stays in src/. Art is a blank placeholder mesh.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DemoScene {

	public const float FrameTime = 0.1f;

	public GameState Game;
	public Highscore Highscore;
	public ToastManager Toasts;
	public GameObject Panel;
	public readonly Dictionary<string, int> SoundsPlayed = new Dictionary<string, int>();

	private readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();
	private Text lastToast;


	public static DemoScene Build() {
		Host.NewScene();
		var scene = new DemoScene();
		var placeholder = new Mesh { name = "Placeholder" };

		new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);

		var sounds = new GameObject("Sound effects") { tag = "SoundEffectManager" };
		sounds.AddComponent<SoundEffectManager>();
		for (int i = 0; i < 5; i++) {
			Child(sounds, "Source", typeof(AudioSource));
		}

		var toast = Prefab("Toast");
		toast.AddComponent<FadingExpiry>();
		Child(toast, "Text", typeof(Text));
		scene.Toasts = new GameObject("Toasts") { tag = "ToastManager" }.AddComponent<ToastManager>();
		scene.Toasts.ToastPrefab = toast;

		var coin = Loot("Coin", 1, false, Clip("coin", 0.2f), placeholder);
		var gem = Loot("Gem", 1, true, Clip("gem", 0.5f), placeholder);
		var powerup = Loot("Powerup", 10, false, Clip("powerup", 0.5f), placeholder);
		var preview = Prefab("Preview");
		preview.AddComponent<MeshFilter>();

		var casePrefab = Prefab("Case");
		casePrefab.AddComponent<CaseStateHolder>().State = new CaseState { Coins = 40, TimeLeft = 20 };
		Child(casePrefab, "Light", typeof(Light));
		Child(casePrefab, "Board").AddComponent<SpawnCoinOnClick>().CoinPrefab = coin;
		var collector = Child(casePrefab, "Collector", typeof(Collider));
		collector.tag = "Looter";
		var scaleOnLoot = collector.AddComponent<ScaleOnLoot>();
		scaleOnLoot.Direction = new Vector3(1.01f, 1f, 1.01f);
		scaleOnLoot.Limit = 50;
		var gems = Child(casePrefab, "Gems").AddComponent<SpawnGems>();
		gems.GemPrefab = gem;
		gems.SpawnPoint = gems.transform;
		gems.Indicator = Child(gems.gameObject, "Indicator");
		var unlock = Child(casePrefab, "Powerups").AddComponent<UnlockByGameProgress>();
		unlock.CaseThreshold = 1;
		unlock.GemThreshold = 1;
		unlock.ToastText = "Powerups unlocked!";
		unlock.PreviewPrefab = preview;
		var spawner = Child(unlock.gameObject, "Spawner").AddComponent<SpawnPowerup>();
		spawner.PowerupPrefab = powerup;
		spawner.SpawnPoint = spawner.transform;
		spawner.CoinSpendInterval = 5;
		spawner.IntervalGrowthFactor = 1.2f;
		spawner.Indicator = Child(spawner.gameObject, "Indicator");
		Child(unlock.gameObject, "Pedestal").AddComponent<MeshUnlockablePreview>().GetComponent<MeshFilter>().sharedMesh = placeholder;
		Child(unlock.gameObject, "Fill").AddComponent<SetFillAmountByProgressable>().ProgressProvider = spawner.gameObject;

		scene.Game = new GameObject("Game") { tag = "GameState" }.AddComponent<GameState>();
		scene.Game.CasePrefab = casePrefab;
		scene.Game.Screw = new GameObject("Screw").AddComponent<ScrewMovement>();

		var hud = new GameObject("HUD");
		scene.Highscore = hud.AddComponent<Highscore>();
		scene.Highscore.ScoreNames = new[] { "Coins", "Cases", "Gems" };
		var effects = hud.AddComponent<HighscoreHudEffects>();
		effects.ConfettiPrefab = Prefab("Confetti");
		effects.CoinConfettiSpawnpoint = (RectTransform)Child(hud, "Coin confetti", typeof(RectTransform)).transform;
		effects.GemConfettiSpawnpoint = (RectTransform)Child(hud, "Gem confetti", typeof(RectTransform)).transform;
		effects.CoinText = Child(hud, "Coins", typeof(Text)).GetComponent<Text>();
		effects.GemText = Child(hud, "Gems", typeof(Text)).GetComponent<Text>();
		effects.AnimationColors = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 0.8f, 0), 0), new GradientColorKey(new Color(1, 0, 1), 1) } };
		var updater = hud.AddComponent<HighscoreUpdater>();
		updater.HighscoreHolder = scene.Highscore;
		updater.HudEffects = effects;
		hud.AddComponent<PlaySoundOnLowCoins>().Clip = Clip("low coins", 0.2f);
		var lowTime = hud.AddComponent<PlaySoundOnLowTime>();
		lowTime.Threshold = 5;
		lowTime.Source = Child(hud, "Ticking", typeof(AudioSource)).GetComponent<AudioSource>();
		lowTime.Source.clip = Clip("tick", 1f);
		hud.AddComponent<PresentGameplayTips>();
		hud.AddComponent<UpdateGravityByTilt>();
		scene.Panel = Child(hud, "Case over panel");
		scene.Panel.SetActive(false);
		Child(scene.Panel, "Summary").AddComponent<SummarizeCase>();
		var showOnCaseOver = hud.AddComponent<ShowOnCaseOver>();
		showOnCaseOver.Subject = scene.Panel;
		showOnCaseOver.Delay = 1;
		return scene;
	}

	/// <summary>The case in play: the newest one.</summary>
	public CaseStateHolder Case {
		get { return UnityEngine.Object.FindObjectsOfType<CaseStateHolder>(false).Last(); }
	}

	/// <summary>Runs frames, printing each toast as it appears and counting the sounds that start.</summary>
	public void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Host.Frame(FrameTime);
			var toast = Toasts.GetComponentInChildren<Text>();
			if (toast != null && toast != lastToast) {
				lastToast = toast;
				Console.WriteLine("  [toast] " + toast.text);
			}
			foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>(false)) {
				if (source.isPlaying && playing.Add(source)) {
					SoundsPlayed[source.clip.name] = SoundsPlayed.GetValueOrDefault(source.clip.name) + 1;
				} else if (!source.isPlaying) {
					playing.Remove(source);
				}
			}
		}
	}

	/// <summary>The player taps the case.</summary>
	public void Tap() {
		var eventData = new PointerEventData { pointerPressRaycast = new RaycastResult { worldPosition = Case.transform.position } };
		Case.GetComponentInChildren<IPointerDownHandler>().OnPointerDown(eventData);
	}

	/// <summary>Everything lootable in the case, coins, gems and powerups, reaches the collector.</summary>
	public void DropLoot() {
		var collector = Case.GetComponentsInChildren<Collider>().First(c => c.CompareTag("Looter"));
		foreach (var loot in Case.GetComponentsInChildren<LootOnContact>()) {
			loot.gameObject.SendMessage("OnTriggerEnter", collector);
		}
	}

	private static GameObject Prefab(string name) {
		return Host.MakePrefabAsset(new GameObject(name));
	}

	private static GameObject Child(GameObject parent, string name, params Type[] components) {
		var child = new GameObject(name, components);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	private static AudioClip Clip(string name, float seconds) {
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	private static GameObject Loot(string name, int score, bool isGem, AudioClip sound, Mesh mesh) {
		var loot = Prefab(name);
		loot.AddComponent<MeshFilter>().sharedMesh = mesh;
		loot.AddComponent<Rigidbody>();
		var lootOnContact = loot.AddComponent<LootOnContact>();
		lootOnContact.Score = score;
		lootOnContact.IsGem = isGem;
		loot.AddComponent<PlaySoundOnLoot>().Clip = sound;
		return loot;
	}
}
