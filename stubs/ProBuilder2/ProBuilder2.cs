// Small working replacement for the ProBuilder2 API, written from what HueCube and HighlightNearestFace call:
// real quad geometry with shared-index groups and real vertex colours. The mesh goes to no renderer.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ProBuilder2.Common
{
	public enum Axis { Up }

	public static class pb_Constant { public static readonly Material DefaultMaterial = new(); }

	public class pb_Face
	{
		public int[] distinctIndices;
		public Material material;
	}

	// The indices of all vertices that stand at one position.
	public class pb_SharedIndex { public int[] array; }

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
		// Six quads centred on the object; corner c sits at -size/2 or +size/2 on x, y and z by its bits 1, 2 and 4.
		public static pb_Object CubeGenerator(Vector3 size)
		{
			Vector3 Corner(int c) => new((c & 1) * size.x - size.x / 2, (c >> 1 & 1) * size.y - size.y / 2, (c >> 2 & 1) * size.z - size.z / 2);
			int[] sides = { 0, 1, 3, 2, 4, 5, 7, 6, 0, 1, 5, 4, 2, 3, 7, 6, 0, 2, 6, 4, 1, 3, 7, 5 };
			return MeshOperations.pb_QuadBuilder.Build("Cube", sides.Chunk(4).Select(q => q.Select(Corner).ToArray()));
		}

		// A flat grid on x and z centred on the object: the cuts split it into (cuts + 1) quads each way.
		public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis)
		{
			Vector3 At(int i, int j) => new(width * (i / (widthCuts + 1f) - 0.5f), 0, height * (j / (heightCuts + 1f) - 0.5f));
			var quads = from j in Enumerable.Range(0, heightCuts + 1) from i in Enumerable.Range(0, widthCuts + 1)
				select new[] { At(i, j), At(i + 1, j), At(i + 1, j + 1), At(i, j + 1) };
			return MeshOperations.pb_QuadBuilder.Build("Plane", quads);
		}
	}
}

namespace ProBuilder2.MeshOperations
{
	using ProBuilder2.Common;

	public static class pb_QuadBuilder
	{
		// A new object whose pb_Object holds the quads: four vertices of its own a face, all white.
		public static pb_Object Build(string name, IEnumerable<Vector3[]> quads)
		{
			var pb = new GameObject(name).AddComponent<pb_Object>();
			pb.vertices = quads.SelectMany(q => q).ToArray();
			pb.faces = Enumerable.Range(0, pb.vertices.Length / 4).Select(f => new pb_Face { distinctIndices = Enumerable.Range(4 * f, 4).ToArray() }).ToArray();
			pb.sharedIndices = Math.pb_Positions.Group(pb.vertices);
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
		public static pb_SharedIndex[] Group(Vector3[] v) => Enumerable.Range(0, v.Length)
			.GroupBy(i => (v[i].x, v[i].y, v[i].z)).Select(g => new pb_SharedIndex { array = g.ToArray() }).ToArray();
	}
}
