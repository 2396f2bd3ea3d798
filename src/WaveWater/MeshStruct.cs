/*
 * Bundles a mesh's triangle, vertex, normal, tangent, UV and color arrays; copies of the struct
 * share those arrays.
 */
using UnityEngine;

namespace WaveWater 
{


    struct MeshStruct
    {
        public int[] Triangles;
        public Vector3[] Vertices;
        public Vector3[] Normals;
        public Vector4[] Tangents;
        public Vector2[] UV;
        public Color32[] Colors32;
    }


}//namespace WaveWater
