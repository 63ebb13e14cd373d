// Stands in for UnityEngine.UI's BaseMeshEffect and VertexHelper, and UnityEngine.UIVertex: a plain vertex list.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Unity's UIVertex also has normal, tangent and UV fields; this stub keeps these two only.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void Clear() => vertices.Clear();

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => vertices.AddRange(verts);
    }
}
