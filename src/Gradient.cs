/*
 * A UI mesh effect that recolors a Graphic's vertices with a linear gradient between StartColor
 * and EndColor. ModifyMesh first scans the vertex stream for the lowest and highest y, or x for
 * Horizontal. It then maps each vertex's coordinate onto 0..1 across that span, subtracts Offset,
 * lerps the color and writes the vertex back through the VertexHelper.
 */
using UnityEngine;
using UnityEngine.UI;
 
using System;
using System.Collections.Generic;
 
[AddComponentMenu("UI/Effects/Gradient")]
 
public class Gradient : BaseMeshEffect 
{
	public enum Type
	{
		Vertical,
		Horizontal
	}
 
	[SerializeField] public Type GradientType;
	[SerializeField] Color32 StartColor = Color.white;
	[SerializeField] Color32 EndColor = Color.black;
	[SerializeField] [Range(-1.5f, 1.5f)] public float Offset = 0f;
 
	public override void ModifyMesh (VertexHelper helper)
	{
		// Returning on an empty mesh means vertexList[0] below always exists.
		if (!IsActive() || helper.currentVertCount == 0)
		{
			return;
		}
 
		List<UIVertex> vertexList = new List<UIVertex>();
		helper.GetUIVertexStream(vertexList);
 
		int nCount = vertexList.Count;
 
		switch(GradientType)
		{
		case Type.Vertical:
			{
				float bottomY = vertexList[0].position.y;
				float topY = vertexList[0].position.y;
				float y = 0;
 
				// Minimum and maximum both start at vertex 0 and the rest are scanned. An else-if
				// is enough because a value above the maximum can't also be below the minimum.
				for (int i = nCount - 1; i >= 1; --i)
				{
					y = vertexList[i].position.y;
 
					if (y > topY)
					{
						topY = y;
					}
					else if (y < bottomY)
					{
						bottomY = y;
					}
				}
 
				var uiVertex = new UIVertex();
				// The reciprocal of the height is stored so the loop multiplies instead of
				// dividing.
				float uiElementHeight = 1 / (topY - bottomY);
				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref uiVertex, i);
					// With bottomY 0, topY 100 and Offset 0, a vertex at y 75 gets t 0.75, three
					// quarters of the way from EndColor to StartColor. Color32.Lerp clamps t, so
					// Offset 0.5 makes everything below y 50 solid EndColor.
					uiVertex.color = Color32.Lerp(EndColor, StartColor, (uiVertex.position.y - bottomY) * uiElementHeight - Offset);
					helper.SetUIVertex(uiVertex, i);
				}
			}
			break;
		case Type.Horizontal:
			{
				float bottomX = vertexList[0].position.x;
				float topX = vertexList[0].position.x;
				float x = 0;
 
				for (int i = nCount - 1; i >= 1; --i)
				{
					x = vertexList[i].position.x;
 
					if (x > topX)
					{
						topX = x;
					}
					else if (x < bottomX)
					{
						bottomX = x;
					}
				}
 
				var uiVertex = new UIVertex();
				// This mirrors the vertical case on x, so the left edge gets EndColor and the
				// right edge StartColor.
				float uiElementWidth = 1 / (topX - bottomX);
				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref uiVertex, i);
					uiVertex.color = Color32.Lerp(EndColor, StartColor, (uiVertex.position.x - bottomX) * uiElementWidth - Offset);
					helper.SetUIVertex(uiVertex, i);
				}
			}
			break;	
		}
	}
}
