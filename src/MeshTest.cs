/*
 * Builds a single-triangle mesh in Start and assigns it to this GameObject's MeshFilter, which
 * must be present or GetComponent returns null.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
    Vector3[] meshVertices = new Vector3[3];
    meshVertices[0].Set(0.0f, 0.0f, 0.0f);
    meshVertices[1].Set(1.0f, 0.0f, 0.0f);
    meshVertices[2].Set(0.0f, 1.0f, 0.0f);

    int[] meshTriangles = new int[3];
    meshTriangles[0] = 0;
    // Order 0, 2, 1 winds clockwise when seen from negative z, so the front face points toward -z,
    // matching the Vector3.back normals.
    meshTriangles[1] = 2;
    meshTriangles[2] = 1;

    Vector3[] meshNormals = new Vector3[3];
    meshNormals[0] = Vector3.back;
    meshNormals[1] = meshNormals[0];
    meshNormals[2] = meshNormals[0];

    Mesh mesh = new Mesh();
    mesh.SetVertices(meshVertices);
    mesh.SetTriangles(meshTriangles, 0);
    mesh.SetNormals(meshNormals);

    GetComponent<MeshFilter>().mesh = mesh;
  }

  // Update is called once per frame
  void Update()
  {

  }
}
