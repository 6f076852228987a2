using UnityEngine;

[ExecuteInEditMode]
public class MTMeshMaker : MonoBehaviour {

    MeshFilter _meshFilter;
    Mesh _mesh;
    MeshRenderer _renderer;

    private float _width = 1;
    private float _height = 1;

    public float width {
        set {
            _width = value;
            // Builds the quad again, so a size set after OnEnable reaches the mesh.
            OnEnable();
        } get {
            return _width;
        }
    }

    public float height {
        set {
            _height = value;
            // Builds the quad again, so a size set after OnEnable reaches the mesh.
            OnEnable();
        } get {
            return _height;
        }
    }

    void OnEnable() {
        
		_meshFilter = GetComponent<MeshFilter> ();
		_meshFilter = _meshFilter == null ? gameObject.AddComponent<MeshFilter>() : _meshFilter;

        // The mesh of an earlier enable is reused, so no old mesh is left behind.
        _mesh = _mesh == null ? new Mesh() : _mesh;
        _meshFilter.mesh = _mesh;

        Vector3[] vertices = new Vector3[4];

        vertices[0] = new Vector3(-width / 2,-height / 2,0);
        vertices[1] = new Vector3(width / 2, -height / 2, 0);
        vertices[2] = new Vector3(width / 2, height / 2, 0);
        vertices[3] = new Vector3(-width / 2, height / 2, 0);

        _mesh.vertices = vertices;

        int[] triangles = new int[6];

        triangles[0] = 0;
        // Both triangles wind 0-2-1 and 0-3-2, matching the -Z normals.
        triangles[1] = 2;
        triangles[2] = 1;

        triangles[3] = 0;
        triangles[4] = 3;
        triangles[5] = 2;
        _mesh.triangles = triangles;

        Vector3[] normals = new Vector3[4];
        normals[0] = -Vector3.forward;
        normals[1] = -Vector3.forward;
        normals[2] = -Vector3.forward;
        normals[3] = -Vector3.forward;
        _mesh.normals = normals;

        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(0, 0);//idx0坐标(0,0),我们平躺面片UV坐标丛左上往右下为正增长
        // UVs are scaled by width and height, so a repeating texture tiles once per unit. A 3 by 2
        // quad shows it 3 times across and 2 times up.
        uv[1] = new Vector2(width, 0);//idx1坐标(w,0)
        uv[2] = new Vector2(width, height);//idx2坐标(w,h)
        uv[3] = new Vector2(0, height);//idx3坐标(0,h)
        _mesh.uv = uv;
		
		
  

        _renderer = GetComponent<MeshRenderer> ();
		_renderer = _renderer == null ? gameObject.AddComponent<MeshRenderer>() : _renderer;
    }
}
