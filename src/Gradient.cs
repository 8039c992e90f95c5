/*
 * A UI mesh effect that tints a Graphic's vertices from bottomColor at the bottom to topColor at
 * the top. The gradient is multiplied into each vertex's existing color, so the graphic's own
 * color and alpha are kept. Unity calls ModifyMesh whenever the graphic rebuilds its mesh.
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

    public Gradient()
    {

    }

    /// <summary>
    /// The stream from GetUIVertexStream is a flat triangle list, so the recolored list is written
    /// back with AddUIVertexTriangleStream after the helper is cleared.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        ModifyVertices(vertexList);

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    /// <summary>
    /// Process all vertices
    /// </summary>
    /// <param name="vertexList"></param>
    public void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
        {
            return;
        }


        // topY rises on each new high and bottomY falls on each new low.
        float bottomY = float.MaxValue;
        float topY = float.MinValue;

        int vertexCount = vertexList.Count;
        float pos_Y;
        for (int i = 0; i < vertexCount; i++)
        {
            UIVertex vertex = vertexList[i];
            pos_Y = vertex.position.y;
            if (pos_Y > topY)
            {
                topY = pos_Y;
            }
            if (pos_Y < bottomY)
            {
                bottomY = pos_Y;
            }
        }

        float divideY = topY - bottomY;

        for (int i = 0; i < vertexList.Count; i++)
        {
            UIVertex vertex = vertexList[i];
            // t is the vertex's height between bottomY and topY, so a vertex at bottomY gets
            // bottomColor and one at topY gets topColor. Color32.Lerp clamps t to the range 0 to
            // 1.
            Color32 color = Color32.Lerp(bottomColor, topColor, ((vertex.position.y - bottomY) / divideY));
            // Each channel multiplies the two colors as fractions of 255. Example: a vertex alpha
            // of 128 with a gradient alpha of 255 stays 128, and a white vertex takes the gradient
            // color unchanged.
            vertex.color = new Color32((byte)((float)vertex.color.r/255 * color.r), (byte)((float)vertex.color.g / 255 * color.g), (byte)((float)vertex.color.b / 255 * color.b), (byte)((float)vertex.color.a / 255 * color.a));
            vertexList[i] = vertex;
        }
    }

}
