/*
 * Copies the MeshFilter's vertices, UVs and triangles into serialized arrays in Start, then writes
 * them back to the mesh every frame. Edits made to the arrays in the Inspector therefore show on
 * the mesh at run time.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour
{
    [SerializeField]
    Vector3[] vertices;
    [SerializeField]
    Vector2[] uv;
    [SerializeField]
    int[] triangles;
    // Use this for initialization
    void Start()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;

        vertices = mesh.vertices;
        uv = mesh.uv;
        triangles = mesh.triangles;
    }

    // Update is called once per frame
    void Update()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }
}
