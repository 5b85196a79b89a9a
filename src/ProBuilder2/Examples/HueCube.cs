/*
 * Builds a unit cube and gives each group of shared vertices its own fully saturated hue, spaced
 * evenly around the colour wheel, then writes the colours back and refreshes the mesh.
 */
using ProBuilder2.Common;
using ProBuilder2.Math;
using UnityEngine;
using ProBuilder2.MeshOperations;

namespace ProBuilder2.Examples
{
    public class HueCube : MonoBehaviour
    {
        pb_Object pb;

        void Start()
        {
            pb = pb_ShapeGenerator.CubeGenerator(Vector3.one);

            // Hue i is i/n*360, so 4 groups would get 0, 90, 180 and 270 degrees, and coincident
            // vertices share one hue.
            int nFaces = pb.sharedIndices.Length;
            Color[] cols = new Color[nFaces];

            for(int i = 0; i < nFaces; i++)
                cols[i] = HSVtoRGB((float)i/nFaces * 360f, 1f, 1f);

            Color[] colors = pb.colors;

            for(int i = 0; i < pb.sharedIndices.Length; i++)
            {
                foreach(int v in pb.sharedIndices[i].array)
                    colors[v] = cols[i];
            }

            pb.SetColors(colors);
            pb.Refresh();
        }

        /// <summary>
        /// The hue is split into six 60-degree sectors: r picks the sector and f the place within
        /// it. For h 90 with s and v 1: r 1, f 0.5, j 0.5, giving red 0.5, green 1, blue 0.
        /// </summary>
        static Color HSVtoRGB(float h, float s, float v)
        {
            if(s == 0)
                return new Color(v, v, v, 1.0f);
                
            h /= 60.0f;
            
            float f, i, j, k;
            float red, green, blue;
            int r;
            
            r = (int)Mathf.Floor(h);
            f = h-r;
            i = v * (1f - s);
            j = v * (1f - s * f);
            k = v * (1f - s * (1f - f));
            
            switch (r)
            {
            case 0: red = v; green = k; blue = i; break;
            case 1: red = j; green = v; blue = i; break;
            case 2: red = i; green = v; blue = k; break;
            case 3: red = i; green = j; blue = v; break;
            case 4: red = k; green = i; blue = v; break;
            // Sector 5 and any r outside 0..4 take this branch.
            default: red = v; green = i; blue = j; break;
            }
            
            return new Color(red, green, blue, 1);
        }
    }
}
