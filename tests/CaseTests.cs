using System.Linq;
using UnityEngine;
using Xunit;

// The scene is the stand-in's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CaseTests {

	private static void AssertNear(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	[Fact]
	public void ACaseIsScrewedInPlayedOutAndFollowedByOneWithItsPayoutAsCoins() {
		var scene = DemoScene.Build();
		scene.Frames(1);
		var first = scene.Case;
		Assert.False(scene.Game.InteractionEnabled);
		scene.Frames(11);
		Assert.True(scene.Game.InteractionEnabled);
		AssertNear(Vector3.zero, first.transform.position);

		scene.Tap();
		Assert.Equal(39, first.State.Coins);
		Assert.Single(first.GetComponentsInChildren<LootOnContact>());
		scene.DropLoot();
		scene.Frames(200);
		Assert.True(first.State.IsCaseOver());
		scene.Tap();
		Assert.Equal(39, first.State.Coins);

		scene.Game.StartNextCase();
		var second = scene.Case;
		Assert.Equal(2, second.State.CaseNumber);
		Assert.Equal(1, second.State.Coins);
		scene.Frames(12);
		Assert.True(first == null);
		AssertNear(Vector3.zero, second.transform.position);
	}
}
