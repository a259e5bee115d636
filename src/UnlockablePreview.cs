/*
 * Supplies a mesh and a Matrix4x4 transform for drawing a preview.
 */
using UnityEngine;

public interface UnlockablePreview
{
    Mesh GetPreviewMesh();

    Matrix4x4 GetPreviewTransform();
}
