/*
 * UI mesh effect that tints each vertex of a Graphic between bottomColor and topColor by its
 * height. ModifyMesh copies the vertices out as a triangle stream, recolours them in ApplyGradient
 * and rebuilds the mesh from that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        int count = vertexList.Count;
        if (count == 0)
        {
            return;
        }
        ApplyGradient(vertexList, 0, count);
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {   

        float bottomY, topY;
        // The bounds start at the first vertex and widen to the lowest and highest y in the range.
        bottomY = vertexList[0].position.y;
        topY = vertexList[0].position.y;
        for (int i = start; i < end; ++i)
        {
            var vertex = vertexList[i];
            var pos = vertex.position.y;
            if (pos > topY)
                topY = pos;
            else if (pos < bottomY)
                bottomY = pos;
        }

        float height = topY - bottomY;
        for (int i = start; i < end; ++i)
        {
            UIVertex uiVertex = vertexList[i];
            // t runs from 0 at the lowest vertex to 1 at the highest; with bottomY -50 and topY
            // 50, a vertex at y 0 gets the midpoint colour.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / height);
            vertexList[i] = uiVertex;
        }

    }
}
