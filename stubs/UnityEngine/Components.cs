// Stand-in for the Unity engine, not the engine itself: the components and assets the game's
// scripts use, with plain behaviour and no rendering, physics or sound output.
using System.Collections.Generic;
using System.Linq;
using SN = System.Numerics;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;

        /// <summary>Replaces this mesh with the parts' vertices, each moved by its part's matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var combinedVertices = new List<Vector3>();
            var combinedUv = new List<Vector2>();
            var combinedTriangles = new List<int>();
            foreach (var part in combine.Where(part => part.mesh != null))
            {
                int offset = combinedVertices.Count;
                combinedTriangles.AddRange(part.mesh.triangles.Select(index => index + offset));
                combinedVertices.AddRange(part.mesh.vertices.Select(part.transform.MultiplyPoint3x4));
                combinedUv.AddRange(part.mesh.uv);
            }
            vertices = combinedVertices.ToArray();
            uv = combinedUv.ToArray();
            triangles = combinedTriangles.ToArray();
        }

        /// <summary>Each vertex gets the normalised sum of its triangles' area-weighted normals.</summary>
        public void RecalculateNormals()
        {
            var sums = new SN.Vector3[vertices.Length];
            for (int i = 0; i < triangles.Length; i += 3)
            {
                SN.Vector3 a = vertices[triangles[i]].Sys, b = vertices[triangles[i + 1]].Sys, c = vertices[triangles[i + 2]].Sys;
                var normal = SN.Vector3.Cross(b - a, c - a);
                for (int k = i; k < i + 3; k++) sums[triangles[k]] += normal;
            }
            normals = sums.Select(n => Vector3.From(n == SN.Vector3.Zero ? n : SN.Vector3.Normalize(n))).ToArray();
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = default;
                return;
            }
            Vector3 min = vertices.Aggregate(Vector3.Min), max = vertices.Aggregate(Vector3.Max);
            bounds = new Bounds((min + max) / 2f, max - min);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>Unlike Unity, no copy is made: mesh and sharedMesh are the same mesh.</summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;

        public void AddTorque(Vector3 torque) => angularVelocity += torque;
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float playedTime;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            playedTime = 0;
        }

        public void Stop() => isPlaying = false;

        /// <summary>Called by the frame loop: the source stops once its clip's length has played.</summary>
        internal void Advance(float deltaTime)
        {
            playedTime += deltaTime;
            if (isPlaying && playedTime >= clip.length) isPlaying = false;
        }
    }
}
