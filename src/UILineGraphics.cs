/*
 * Builds a textured polyline mesh for uGUI from m_points by widening each point along the
 * perpendicular of a neighbouring segment. The first loop adds two vertices at the first point and
 * four at each later point: one pair faces the incoming segment and one the outgoing segment. The
 * second loop joins the pairs into one quad per segment and, when m_lineEdgeInterpolate is set,
 * adds a quad at each joint to fill the gap between the two pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class UILineGraphics : Graphic {

    [SerializeField]
    private Texture2D texture_;
	public float m_lineWidth;
	public bool m_lineEdgeInterpolate;	// ラインをめり込ませるか

	public List<Vector2> m_points;	// Line plot positions
	
	private List<UIVertex> m_vtxList = new List<UIVertex>();

    public override Texture mainTexture {
        get {
            return texture_;
        }
    }
	
	protected override void OnPopulateMesh(VertexHelper vh) {
		vh.Clear();
		m_vtxList.Clear();
		
		// With fewer than two points the mesh is left empty.
		if (m_points == null || m_points.Count <= 1) {
			return;
		}

		UIVertex vert = UIVertex.simpleVert;
		Vector2 dist = new Vector2();
		Vector2 right = new Vector2();
		Vector2 dist2 = new Vector2();
		Vector2 right2 = new Vector2();

		UIVertex right_bottom = new UIVertex();
		UIVertex left_bottom = new UIVertex();

        Color32 color32 = color;
		for (int i=0 ; i<m_points.Count ; ++i) {
			if (i != 0) {
				dist = m_points[i] - m_points[i-1];
			} else {
				// The first point has no incoming segment, so it uses the outgoing one; at the
				// last point dist2 copies dist, so its two vertex pairs coincide.
				dist = m_points[i+1] - m_points[i];
			}

			if (i+1 >= m_points.Count) {
				dist2 = dist;
			} else {
				dist2 = m_points[i+1] - m_points[i];
			}

			if (dist.x != 0 || dist.y != 0) {
				dist.Normalize();
			} else {
				// A zero-length segment falls back to the +x direction, which gives a
				// perpendicular of (0, 1).
				dist.x = 1;
			}
			
			if (dist2.x != 0 || dist2.y != 0) {
				dist2.Normalize();
			} else {
				dist2.x = 1;
			}

			
			right.x = -dist.y;
			right.y = dist.x;

			right2.x = -dist2.y;
			right2.y = dist2.x;
			


			right_bottom = UIVertex.simpleVert;
			left_bottom = UIVertex.simpleVert;
			
			right_bottom.position = m_points[i] + right * m_lineWidth;
			left_bottom.position = m_points[i] - right * m_lineWidth;
			
			// u is 0 on the right edge and 1 on the left, and v alternates 0 and 1 per point, so
			// the texture repeats once along each segment.
			right_bottom.uv0 = new Vector2(0, (i%2));
			left_bottom.uv0 = new Vector2(1, (i%2));

            right_bottom.color = color32;
            left_bottom.color = color32;

			vh.AddVert(left_bottom);
			vh.AddVert(right_bottom);



			if (i != 0) {
				right_bottom = UIVertex.simpleVert;
				left_bottom = UIVertex.simpleVert;
				
				right_bottom.position = m_points[i] + right2 * m_lineWidth;
				left_bottom.position = m_points[i] - right2 * m_lineWidth;
				
				right_bottom.uv0 = new Vector2(0, (i%2));
				left_bottom.uv0 = new Vector2(1, (i%2));

                right_bottom.color = color32;
                left_bottom.color = color32;

				vh.AddVert(left_bottom);
				vh.AddVert(right_bottom);
			}
		}
		
		// Vertices 0–1 belong to the first point, followed by four per later point. The quad for
		// segment 1–2 uses indices 4–7, the out pair of point 1 and the in pair of point 2. The
		// joint quad at point 1 starts at index 2 and uses indices 2–5.
		int vert_idx = 0;
		int edge_vert_idx = 2;
        for (int i=0 ; i<m_points.Count ; ++i) {
			if(i == 0)
				continue;
			vh.AddTriangle(vert_idx+0, vert_idx+1, vert_idx+2);
			vh.AddTriangle(vert_idx+2, vert_idx+3, vert_idx+1);
			vert_idx += 4;
			
			if (m_lineEdgeInterpolate) {
				vh.AddTriangle(edge_vert_idx+0, edge_vert_idx+1, edge_vert_idx+2);
				vh.AddTriangle(edge_vert_idx+2, edge_vert_idx+3, edge_vert_idx+1);
				edge_vert_idx += 4;	
			}
		}
	}
}
