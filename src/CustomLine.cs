/*
 * Rebuilds a flat ribbon mesh through points every frame, widening each point sideways by width in
 * both directions, and swaps the result into the MeshFilter. It needs at least two points, since
 * the last point borrows the previous segment's normal.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomLine : MonoBehaviour
{
    public float width;
    public List<Vector2> points;

    MeshRenderer meshRenderer;
    MeshFilter meshFilter;

    // Start is called before the first frame update
    void Start()
    {
        meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshFilter = gameObject.AddComponent<MeshFilter>();
    }

    // Update is called once per frame
    void Update()
    {

        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> normals = new List<Vector2>();

        for (int i = 0; i < points.Count - 1; i++)
        {
            // Rotating (dx, dy) to (dy, -dx) gives the perpendicular. A segment from (0,0) to
            // (1,0) yields (0,-1), so with width 0.5 its first vertices are (0,-0.5) and (0,0.5).
            Vector2 normal = points[i + 1] - points[i];
            normal = new Vector2(normal.y, -normal.x);

            normals.Add(normal);
        }

        normals.Add(normals[normals.Count - 1]);

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 vert1, vert2;

            vert1 = points[i] + normals[i].normalized * width;
            vert2 = points[i] - normals[i].normalized * width;

            vertices.Add(vert1);
            vertices.Add(vert2);
        }

        Mesh mesh = new Mesh();

        List<Vector2> uv = new List<Vector2>();

        foreach(Vector3 vert in vertices)
        {
            // Every vertex shares one UV, so the material samples the texture at a single spot.
            uv.Add(new Vector2(1,1));
        }

        List<int> triangles = new List<int>();
        for (int i = 0; i < points.Count - 1; i++){

            // Segment i joins vertex pairs 2i,2i+1 and 2i+2,2i+3 with two triangles.
            triangles.Add((i * 2) + 1);
            triangles.Add((i * 2) + 3);
            triangles.Add((i * 2) + 0);

            // At sharp turns over 100° the second triangle's winding is swapped, so that quad still
            // faces the camera. The last segment has no turn and gets the plain second triangle.
            if (i < points.Count - 2 && Vector2.Angle(points[i + 1] - points[i], points[i + 2] - points[i + 1]) > 100)
            {
                triangles.Add((i * 2) + 0);
                triangles.Add((i * 2) + 2);
                triangles.Add((i * 2) + 3);
            }
            else
            {
                triangles.Add((i * 2) + 0);
                triangles.Add((i * 2) + 3);
                triangles.Add((i * 2) + 2);
            }
        }

        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = uv.ToArray();

        // A new Mesh is created each frame, so the previous one is destroyed before it is
        // replaced.
        Destroy(meshFilter.mesh);
        meshFilter.mesh = mesh;
    }
}
