/*
 * Builds a cube from six rotated copies of one nine-slice face, a 4×4 vertex grid. The border
 * strips keep a fixed size in mesh units, and the UV margins map fixed texture bands onto them, so
 * changing Width or Height stretches only the middle quads. Start and every property setter
 * rebuild the whole mesh at once. Each rebuild creates a fresh face mesh, combines six transformed
 * copies into a new mesh on the MeshFilter, and destroys both the previous mesh and the face mesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class NineSliceCube : MonoBehaviour {
    /// <summary>
    /// Border is a vertex offset in mesh units from each face edge. Margin is the matching band in
    /// UV space, from 0 to 1.
    /// </summary>
    private float _border = 0.1f;
    private float _width = 1f;
    private float _height = 1f;
    private float _margin = 0.4f;

    public float Border {
        get {
            return _border;
        }
            
        set {
            _border = value;
            CreateSlicedMesh();
        }
    }
    public float Width {
        get {
            return _width;
        }
            
        set {
            _width = value;
            CreateSlicedMesh();
        }
    }
    public float Height {
        get {
            return _height;
        }
            
        set {
            _height = value;
            CreateSlicedMesh();
        }
    }
    public float Margin {
        get {
            return _margin;
        }
            
        set {
            _margin = value;
            CreateSlicedMesh();
        }
    }
    
    void Start() {
        CreateSlicedMesh();
    }
    
    void CreateSlicedMesh() {
        Mesh frontFaceMesh = CreateFaceMesh(Height, Width);
        // The face spans (0,0) to (Width,Height) at z = 0. Shifting by -0.5 on every axis puts a
        // 1×1 face centred on the axis at z = -0.5, from (-0.5,-0.5,-0.5) to (0.5,0.5,-0.5), so
        // one side of a unit cube.
        Matrix4x4 meshMatrix = Matrix4x4.TRS(new Vector3(-0.5f, -0.5f, -0.5f), 
                                             Quaternion.identity, Vector3.one);
        
        // All six entries share the face mesh and differ only in rotation, which is applied after
        // the shift. LookRotation(dir) turns local +Z toward dir. Forward is the identity and
        // leaves the face at z = -0.5, while back turns it 180° about Y to z = +0.5.
        CombineInstance[] combine = new CombineInstance[6];
        combine[0].mesh = frontFaceMesh;
        combine[0].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(Vector3.forward),
                                             Vector3.one) * meshMatrix;
        combine[1].mesh = frontFaceMesh;
        combine[1].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(Vector3.back),
                                             Vector3.one) * meshMatrix;
        combine[2].mesh = frontFaceMesh;
        combine[2].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(Vector3.left),
                                             Vector3.one) * meshMatrix;
        combine[3].mesh = frontFaceMesh;
        combine[3].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(Vector3.right),
                                             Vector3.one) * meshMatrix;
        combine[4].mesh = frontFaceMesh;
        combine[4].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(Vector3.up),
                                             Vector3.one) * meshMatrix;
        combine[5].mesh = frontFaceMesh;
        combine[5].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(Vector3.down),
                                             Vector3.one) * meshMatrix;

        // Each rebuild assigns a new mesh instance and destroys the previous one and the face mesh.
        Destroy(GetComponent<MeshFilter>().mesh);
        // CombineMeshes fills this newly created mesh from the six instances.
        GetComponent<MeshFilter>().mesh = new Mesh();
        GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        GetComponent<MeshFilter>().mesh.RecalculateNormals();
        GetComponent<MeshFilter>().mesh.RecalculateBounds();
        // The face was only a source for CombineMeshes, whose output holds its own vertex data, so
        // the face can be destroyed.
        Destroy(frontFaceMesh);
    }

    private Mesh CreateFaceMesh(float height, float width) {
        // Stored row by row, four per row, so index = row × 4 + column. Columns sit at x = 0,
        // border, width − border and width, and rows likewise in y. With width 2 and border 0.1,
        // the columns fall at 0, 0.1, 1.9 and 2, and index 5 is the inner corner (0.1, 0.1).
        Vector3[] vertices = {
            new Vector3(0, 0, 0),
            new Vector3(_border, 0, 0),
            new Vector3(width - _border, 0, 0),
            new Vector3(width, 0, 0),
            new Vector3(0, _border, 0),
            new Vector3(_border, _border, 0),
            new Vector3(width - _border, _border, 0),
            new Vector3(width, _border, 0),
            new Vector3(0, height - _border, 0),
            new Vector3(_border, height - _border, 0),
            new Vector3(width - _border, height - _border, 0),
            new Vector3(width, height - _border, 0),
            new Vector3(0, height, 0),
            new Vector3(_border, height, 0),
            new Vector3(width - _border, height, 0),
            new Vector3(width, height, 0)
        };
        
        // Same grid order as the vertices. With Margin 0.4 the middle band spans 0.4 to 0.6, so
        // the stretched centre quads show the middle 20% of the texture and each border shows the
        // outer 40%.
        Vector2[] uvs = {
			new Vector2(0, 0),
			new Vector2(_margin, 0),
			new Vector2(1 - _margin, 0),
			new Vector2(1, 0),
			new Vector2(0, _margin),
			new Vector2(_margin, _margin),
			new Vector2(1 - _margin, _margin),
			new Vector2(1, _margin),
			new Vector2(0, 1 - _margin),
			new Vector2(_margin, 1 - _margin),
			new Vector2(1 - _margin, 1 - _margin),
			new Vector2(1, 1 - _margin),
			new Vector2(0, 1),
			new Vector2(_margin, 1),
			new Vector2(1 - _margin, 1),
			new Vector2(1, 1)
		};
        
        // Nine quads of two triangles each. The quad whose lower-left vertex is v uses (v, v+4,
        // v+5) and (v, v+5, v+1), wound clockwise as seen from −Z, which Unity renders as the
        // front, so the face at z = -0.5 faces outward.
        int[] triangles = {
            0, 4, 5,
            0, 5, 1,
            1, 5, 6,
            1, 6, 2,
            2, 6, 7,
            2, 7, 3,

            4, 8, 9,
            4, 9, 5,
            5, 9, 10,
            5, 10, 6,
            6, 10, 11,
            6, 11, 7,

            8, 12, 13,
            8, 13, 9,
            9, 13, 14,
            9, 14, 10,
            10, 14, 15,
            10, 15, 11
        };
        
        // Object initializers assign in source order, so the vertices exist before triangles that
        // index them.
        return new Mesh() {
			vertices = vertices,
			uv = uvs,
			triangles = triangles
		};
    }
}
