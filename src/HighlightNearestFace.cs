/*
 * Moves this object along a smooth Perlin-noise path above a generated ProBuilder plane and each
 * frame colours blue the plane face whose centre is closest, turning the previous one back to
 * white. Start must build the plane first; Update keeps the last highlighted face between frames
 * so it can reset it.
 */
using ProBuilder2.Common;
using UnityEngine;
public class HighlightNearestFace : MonoBehaviour {
	
    pb_Object target;
    public float travel = 50f;
    public float speed = .2f;
    pb_Face nearest;

    void Start()
    {
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up);
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
        target.transform.position = new Vector3(travel*.5f, 0, travel*.5f);
        target.ToMesh();
        target.Refresh();

        Camera cam = Camera.main;
        cam.transform.position = new Vector3(25f, 40f, 0f);
        cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
    }

	void Update () {

        // Perlin noise is roughly 0..1, so x and z stay roughly within 0..travel; sampling z one
        // unit further along keeps the axes from moving in lockstep. With speed 0.2, after 10
        // seconds t is 2.
        float t = Time.time * speed; 

        Vector3 position = new Vector3( Mathf.PerlinNoise(t,t) * travel, 2f, Mathf.PerlinNoise(t + 1f, t + 1f) * travel );

        transform.position = position;

        if(target == null)
        {
            Debug.LogWarning("Missing the ProBuilder Mesh target!");
            return;
        }

        // Face centres come from the mesh's local vertices, so the world position is brought into
        // that same space before distances are compared.
        Vector3 selectedTransformPoint = target.transform.InverseTransformPoint(transform.position);

        if(nearest != null)
            target.SetFaceColor(nearest, Color.white);

        int nfaces = target.faces.Length;

        float distance = Mathf.Infinity;
        // Seeding with the first face means the search needs at least one face; the strict
        // less-than keeps the earliest face on ties.
        nearest = target.faces[0];

        for(int i = 0; i < nfaces; i++)
        {
            float d = Vector3.Distance(selectedTransformPoint, FaceCenter(target, target.faces[i]));
            if( d < distance)
            {
                distance = d;
                nearest = target.faces[i];
            }
        }

        target.SetFaceColor(nearest, Color.blue);
        // Colours reach the mesh only after both the reset and the new highlight are set.
        target.RefreshColors();
	}

    /// <summary>
    /// Each distinct vertex is counted once, so a vertex shared by two triangles doesn't pull the
    /// centre toward it.
    /// </summary>
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        Vector3[] v = pb.vertices;

        Vector3 cen = Vector3.zero;

        foreach(int i in face.distinctIndices)
        {
            cen.x += v[i].x;
            cen.y += v[i].y;
            cen.z += v[i].z;
        }

        float len = face.distinctIndices.Length;

        cen.x /= len;
        cen.y /= len;
        cen.z /= len;

        return cen;
    }
}
