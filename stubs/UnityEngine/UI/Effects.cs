// Stand-in for Unity UI's ScrollRect, GraphicRaycaster, BaseMeshEffect and VertexHelper (Unity engine is not on this machine).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public enum BlockingObjects
        {
            None
        }

        public BlockingObjects blockingObjects { get; set; } = BlockingObjects.None;

        public bool ignoreReversedGraphics { get; set; } = true;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Holds a flat list of vertices, three per triangle.
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void Clear()
        {
            m_Vertices.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            m_Vertices.AddRange(verts);
        }
    }
}
