// Stand-in for NGUI's layout pieces (UIGrid, UITable, UIPanel, UIRoot, UIScrollView) and NGUIText's fitting math.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;

	// Lays the active children out in rows from the top left.
	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? n % maxPerLine : n, y = maxPerLine > 0 ? n / maxPerLine : 0;
			t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
			n++;
		}
	}
}

// Child sizes are unknown here, so a table keeps its children where they are.
public class UITable : MonoBehaviour
{
	public void Reposition() { }
}

public class UIPanel : UIRect
{
	public int depth;
	public Vector2 clipOffset;
	public Rect baseClipRegion;
	public void SetRect(float x, float y, float width, float height) { baseClipRegion = new Rect(x, y, width, height); }
}

public class UIRoot : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { UIPanel p = GetComponent<UIPanel>(); if (p != null) p.clipOffset = Vector2.zero; }
}

public static class NGUIText
{
	public static int fontSize = 16;
	public static float rectWidth = 100f;

	// Characters past the label's width (set by UILabel.UpdateNGUIText): a wide glyph takes fontSize, any other half of it.
	public static int CalculateOffsetToFit(string text)
	{
		float w = 0f;
		for (int i = 0; i < text.Length; i++)
		{
			w += text[i] > 0x2E80 ? fontSize : fontSize * 0.5f;
			if (w > rectWidth) return text.Length - i;
		}
		return 0;
	}
}
