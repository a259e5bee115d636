/*
 * Merges several meshes into one new mesh, baking each source's local-to-world matrix into its
 * vertices and then recomputing normals and bounds. One method gathers every MeshFilter in a
 * hierarchy and returns the result. The other takes meshes and matrices from UnlockablePreview
 * objects and assigns the result to a given MeshFilter.
 */
using UnityEngine;

public class MeshCombiner {

	/// <summary>
	/// Combines all meshes from MeshFilters present in the hierarchy of an object.
	/// </summary>
	public static Mesh CombineMeshesFromChildrenFilters(GameObject rootObject) {		
		// Passing true includes MeshFilters on inactive objects, such as prefab parts that are
		// hidden.
		MeshFilter[] meshFilters = rootObject.GetComponentsInChildren<MeshFilter>(true);
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		int i = 0;
		foreach (MeshFilter filter in meshFilters) {
			combine[i].mesh = filter.sharedMesh;
			combine[i].transform = filter.transform.localToWorldMatrix;
			i++;
		}
		
		Mesh combinedMesh = new Mesh();
		combinedMesh.CombineMeshes(combine);
		combinedMesh.RecalculateNormals();
		combinedMesh.RecalculateBounds();
		return combinedMesh;
	}

    public static void CombinePreviews(UnlockablePreview[] unlockablePreviews, MeshFilter target) {
        var combine = new CombineInstance[unlockablePreviews.Length];
		int i = 0;
		foreach (var preview in unlockablePreviews) {
			combine[i].mesh = preview.GetPreviewMesh();
			combine[i].transform = preview.GetPreviewTransform();
			i++;
		}
		
		target.mesh = new Mesh();
		target.mesh.CombineMeshes(combine);
        target.mesh.RecalculateNormals();
        target.mesh.RecalculateBounds();
    }
}
