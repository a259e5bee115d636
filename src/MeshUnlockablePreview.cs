/*
 * Supplies a mesh and world matrix for combined previews: MeshOverride when set, otherwise the
 * MeshFilter's shared mesh, which Awake fetches before it is used.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshUnlockablePreview : MonoBehaviour, UnlockablePreview {

    private MeshFilter meshFilter;

    public Mesh MeshOverride;


	private void Awake() {
		meshFilter = GetComponent<MeshFilter>();
	}

    public Mesh GetPreviewMesh() {
        if (MeshOverride != null) {
            return MeshOverride;
        }
        return meshFilter.sharedMesh;
    }

    public Matrix4x4 GetPreviewTransform() {
        return transform.localToWorldMatrix;
    }
}
