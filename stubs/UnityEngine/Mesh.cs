// Stand-in for the Unity engine (UnityEngine): Mesh, MeshFilter, Renderer, MeshRenderer.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component { }

	public class MeshRenderer : Renderer { }
}
