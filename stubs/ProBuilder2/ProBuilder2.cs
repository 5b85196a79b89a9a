// Small working replacement for the ProBuilder2 API, written from what HueCube and HighlightNearestFace call:
// it builds real quad geometry with shared-index groups and real vertex colours. The mesh goes to no renderer.
using System.Collections.Generic;
using System.Linq;
using ProBuilder2.Math;
using ProBuilder2.MeshOperations;
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis { Up }

    public static class pb_Constant
    {
        public static readonly Material DefaultMaterial = new Material();
    }

    public class pb_Face
    {
        public int[] distinctIndices;
        public Material material;
    }

    // The indices of all vertices that stand at one position.
    public class pb_SharedIndex
    {
        public int[] array;
    }

    public class pb_Object : Component
    {
        public pb_Face[] faces;
        public Vector3[] vertices;
        public pb_SharedIndex[] sharedIndices;
        public Color[] colors;
        public void SetColors(Color[] newColors) => colors = (Color[])newColors.Clone();
        public void SetFaceColor(pb_Face face, Color color) { foreach (int i in face.distinctIndices) colors[i] = color; }
        public void SetFaceMaterial(pb_Face[] chosen, Material material) { foreach (var f in chosen) f.material = material; }
        // These hand the mesh to the renderer, which the stand-in does not have.
        public void ToMesh() { }
        public void Refresh() { }
        public void RefreshColors() { }
    }

    public static class pb_ShapeGenerator
    {
        // Six quads, one a side, centred on the object.
        public static pb_Object CubeGenerator(Vector3 size)
        {
            var quads = new List<Vector3[]>();
            for (int axis = 0; axis < 3; axis++)
                for (int side = -1; side <= 1; side += 2)
                    quads.Add(Enumerable.Range(0, 4).Select(k =>
                    {
                        var p = new float[3];
                        p[axis] = side;
                        p[(axis + 1) % 3] = k == 1 || k == 2 ? 1 : -1;
                        p[(axis + 2) % 3] = k >= 2 ? 1 : -1;
                        return new Vector3(p[0] * size.x / 2, p[1] * size.y / 2, p[2] * size.z / 2);
                    }).ToArray());
            return pb_QuadBuilder.Build("Cube", quads);
        }

        // A flat grid on x and z, centred on the object: each cut adds a row or column of quads.
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis)
        {
            int columns = widthCuts + 1, rows = heightCuts + 1;
            float X(int i) => -width / 2 + i * width / columns;
            float Z(int j) => -height / 2 + j * height / rows;
            var quads = new List<Vector3[]>();
            for (int j = 0; j < rows; j++)
                for (int i = 0; i < columns; i++)
                    quads.Add(new[] { new Vector3(X(i), 0, Z(j)), new Vector3(X(i + 1), 0, Z(j)), new Vector3(X(i + 1), 0, Z(j + 1)), new Vector3(X(i), 0, Z(j + 1)) });
            return pb_QuadBuilder.Build("Plane", quads);
        }
    }
}

namespace ProBuilder2.MeshOperations
{
    using ProBuilder2.Common;

    public static class pb_QuadBuilder
    {
        // A new object whose pb_Object holds the quads: four vertices of its own a face, all white.
        public static pb_Object Build(string name, List<Vector3[]> quads)
        {
            var pb = new GameObject(name).AddComponent<pb_Object>();
            pb.vertices = quads.SelectMany(q => q).ToArray();
            pb.faces = quads.Select((q, f) => new pb_Face { distinctIndices = Enumerable.Range(4 * f, 4).ToArray() }).ToArray();
            pb.sharedIndices = pb_Positions.Group(pb.vertices);
            pb.colors = pb.vertices.Select(v => Color.white).ToArray();
            return pb;
        }
    }
}

namespace ProBuilder2.Math
{
    using ProBuilder2.Common;

    public static class pb_Positions
    {
        // One group for each distinct position, in the order of first use.
        public static pb_SharedIndex[] Group(Vector3[] vertices) =>
            Enumerable.Range(0, vertices.Length).GroupBy(i => (vertices[i].x, vertices[i].y, vertices[i].z))
                .Select(g => new pb_SharedIndex { array = g.ToArray() }).ToArray();
    }
}
