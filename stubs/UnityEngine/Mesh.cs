// Engine stand-in (Unity is not here): meshes, their combining, and the renderers and animators that hold them.
// Nothing is drawn or animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct BoneWeight
    {
        public float weight0, weight1, weight2, weight3;
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
    }

    public class Mesh : Object
    {
        private List<int[]> subMeshes = new List<int[]> { new int[0] };
        private Vector2[] m_Uv = new Vector2[0];
        private BoneWeight[] m_BoneWeights = new BoneWeight[0];

        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector2[] uv
        {
            get => (Vector2[])m_Uv.Clone();
            set => m_Uv = value ?? new Vector2[0];
        }

        public BoneWeight[] boneWeights
        {
            get => (BoneWeight[])m_BoneWeights.Clone();
            set => m_BoneWeights = value ?? new BoneWeight[0];
        }

        // The triangles of every sub-mesh; setting them leaves one sub-mesh.
        public int[] triangles
        {
            get => subMeshes.SelectMany(t => t).ToArray();
            set
            {
                subMeshes.Clear();
                subMeshes.Add(value);
            }
        }

        public int subMeshCount
        {
            get => subMeshes.Count;
            set
            {
                while (subMeshes.Count > value)
                    subMeshes.RemoveAt(subMeshes.Count - 1);
                while (subMeshes.Count < value)
                    subMeshes.Add(new int[0]);
            }
        }

        /// <summary>
        /// Unity's Instantiate copies mesh data; this copy shares the vertices and triangle arrays,
        /// making only a new sub-mesh list.
        /// </summary>
        internal override Object Clone()
        {
            var copy = (Mesh)base.Clone();
            copy.subMeshes = new List<int[]>(subMeshes);
            return copy;
        }

        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();

        /// <summary>
        /// useMatrices is ignored and CombineInstance has no transform, while Unity applies each
        /// instance's transform to its vertices when it is true.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var allVertices = new List<Vector3>();
            var allUv = new List<Vector2>();
            var allWeights = new List<BoneWeight>();
            subMeshes.Clear();
            foreach (var instance in combine)
            {
                int offset = allVertices.Count;
                subMeshes.Add(instance.mesh.GetTriangles(instance.subMeshIndex).Select(i => i + offset).ToArray());
                allVertices.AddRange(instance.mesh.vertices);
                allUv.AddRange(instance.mesh.m_Uv);
                allWeights.AddRange(instance.mesh.m_BoneWeights);
            }
            if (mergeSubMeshes)
                triangles = subMeshes.SelectMany(t => t).ToArray();
            vertices = allVertices.ToArray();
            m_Uv = allUv.ToArray();
            m_BoneWeights = allWeights.ToArray();
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool useLightProbes { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        /// <summary>
        /// Unity's materials makes per-renderer copies; this stub returns the shared array.
        /// </summary>
        public Material[] materials => sharedMaterials;

        public Material sharedMaterial
        {
            get => sharedMaterials.FirstOrDefault();
            set => sharedMaterials = value == null ? new Material[0] : new[] { value };
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Bounds localBounds { get; set; }
    }

    public class Animator : Behaviour
    {
    }

    public class Animation : Behaviour
    {
    }
}
