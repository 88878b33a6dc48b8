using UnityEngine;

namespace Evdarel.Procedural
{
    /// <summary>
    /// Keeps a generated mesh in serialized fields, so it survives with the object it was built on,
    /// and hands it to the object's MeshFilter.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public sealed class RuntimeMesh : MonoBehaviour
    {
        [SerializeField] private Vector3[] _vertices;
        [SerializeField] private Vector3[] _normals;
        [SerializeField] private Color[] _colors;
        [SerializeField] private Vector2[] _uvs;
        [SerializeField] private int[] _triangles;

        public void Serialize(Mesh mesh)
        {
            _vertices = mesh.vertices;
            _normals = mesh.normals;
            _colors = mesh.colors;
            _uvs = mesh.uv;
            _triangles = mesh.triangles;
            GetComponent<MeshFilter>().sharedMesh = mesh;
        }

        private void Awake()
        {
            var filter = GetComponent<MeshFilter>();
            if (filter.sharedMesh != null || _vertices == null)
            {
                return;
            }

            filter.sharedMesh = new Mesh
            {
                vertices = _vertices, normals = _normals, colors = _colors, uv = _uvs, triangles = _triangles
            };
        }
    }
}
