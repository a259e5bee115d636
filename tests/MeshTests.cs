/*
 * Tests spawning and meshes without the demo scene: timed coin spawning, the generated nine-slice
 * cube and combining a hierarchy's meshes into one in world space. Each test starts a fresh Host
 * scene and drives it by frames or direct calls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static CaseTests;

public class MeshTests {

	/// <summary>
	/// One triangle in the xy-plane with three vertices.
	/// </summary>
	internal static Mesh Triangle() {
		return new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
	}

	[Fact]
	public void TimedCoinsComeOncePerIntervalAndAtMostOnceAFrame() {
		Host.NewScene();
		var spawner = new GameObject("Spawner").AddComponent<SpawnCoinsTimed>();
		spawner.CoinPrefab = Host.MakePrefabAsset(new GameObject("Coin", typeof(Rigidbody)));
		spawner.Interval = 0.5f;
		spawner.transform.position = new Vector3(1, 2, 3);
		for (int i = 0; i < 3; i++) {
			// Three 0.25 s frames pass one 0.5 s interval, giving one coin at the spawner's
			// position.
			Host.Frame(0.25f);
		}
		var coin = Assert.Single(spawner.GetComponentsInChildren<Rigidbody>());
		AssertNear(new Vector3(1, 2, 3), coin.transform.position);
		// A 5 s frame spans ten intervals, yet with the next frame only one more coin appears.
		Host.Frame(5f);
		Host.Frame(0.25f);
		Assert.Equal(2, spawner.GetComponentsInChildren<Rigidbody>().Length);
	}

	[Fact]
	public void TheNineSliceCubeFacesOutwardAndIsRebuiltWhenASizeIsSet() {
		Host.NewScene();
		var cube = new GameObject("Cube").AddComponent<NineSliceCube>();
		Host.Frame(0.1f);
		Mesh mesh = cube.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(96, mesh.vertices.Length);
		AssertNear(Vector3.one, mesh.bounds.size);
		// Six distinct rounded normals, and every vertex lies on the side its normal points to, so
		// the faces point outward from the centre.
		Assert.Equal(6, mesh.normals.Select(n => (MathF.Round(n.x), MathF.Round(n.y), MathF.Round(n.z))).Distinct().Count());
		Assert.All(mesh.vertices.Zip(mesh.normals), pair =>
			Assert.True(pair.First.x * pair.Second.x + pair.First.y * pair.Second.y + pair.First.z * pair.Second.z > 0));

		cube.Border = 0.25f;
		Mesh rebuilt = cube.GetComponent<MeshFilter>().sharedMesh;
		Assert.NotSame(mesh, rebuilt);
		// With a 0.25 border, the slice line sits at −0.5 + 0.25 = −0.25.
		Assert.Contains(rebuilt.vertices, v => v.x == -0.25f && v.y == -0.5f && v.z == -0.5f);
	}

	[Fact]
	public void TheMeshesOfAHierarchyCombineInWorldSpaceInactiveOnesIncluded() {
		Host.NewScene();
		var root = new GameObject("Root", typeof(MeshFilter));
		root.GetComponent<MeshFilter>().sharedMesh = Triangle();
		root.transform.position = Vector3.up;
		root.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		var child = new GameObject("Child", typeof(MeshFilter));
		child.GetComponent<MeshFilter>().sharedMesh = Triangle();
		child.transform.SetParent(root.transform, false);
		child.transform.localPosition = Vector3.right;
		child.SetActive(false);

		// The child is inactive yet still combined, its indices following the root's three.
		Mesh combined = MeshCombiner.CombineMeshesFromChildrenFilters(root);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.triangles);
		// The child's origin is local (1,0,0); the root's 90° turn about up maps x to −z, then the
		// root's lift gives (0,1,−1).
		AssertNear(new Vector3(0, 1, -1), combined.vertices[3]);
		// The child's (1,0,0) vertex sits at local x 2, which becomes (0,1,−2).
		AssertNear(new Vector3(0, 1, -2), combined.vertices[5]);
		AssertNear(Vector3.left, combined.normals[0]);
	}
}
