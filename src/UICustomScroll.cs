using UnityEngine;

/// <summary>
/// Handles the display of scroll bars.
/// </summary>

[AddComponentMenu("NGUI/UI/Scroll Bar")]
public class UICustomScroll : MonoBehaviour
{
	public UISprite usBackground;
	public UISprite usForeground;
	public UIDraggablePanel2 udpScrollView;
	public float fLeastSpriteSize = 20f;

	Transform tmScrollView;		// Scroll view's localTransform


	/// <summary>
	/// If any reference is missing, the component turns itself off so that Update never
	/// dereferences null.
	/// </summary>
	void OnEnable()
	{
		if (usBackground == null)
		{
			Debug.LogWarning("UICustomScroll: Background sprite is missing!");
			enabled = false;
			return;
		}

		if (usForeground == null)
		{
			Debug.LogWarning("UICustomScroll: Foreground sprite is missing!");
			enabled = false;
			return;
		}

		if (udpScrollView == null)
		{
			Debug.LogWarning("UICustomScroll: The scroll view is missing!");
			enabled = false;
			return;
		}

		// First get the local transform of scroll view
		tmScrollView = udpScrollView.transform;
	}	// OnEnable

	void Update ()
	{
		// Some basic value to define.

		// First define the content's height as to display's height.
		float fPanelHeight = udpScrollView.mPanel.GetViewSize ().y;

		// However, the pivot of the content which will move is always at its center
		// Should trim the difference
		float fContentTop = udpScrollView.fTopY;
		float fContentHeight = 0f;

		if (udpScrollView.bBoundToCenter) 
		{
			// When bound to the center, the height counts the items plus a center offset in cells,
			// then adds the top. With 10 items, an offset of 0.5, a cell height of 40 and a top of
			// 0, this gives 420.
			fContentHeight = ((float)udpScrollView.ItemCount + udpScrollView.fCenterPosOffset) * udpScrollView.CellHeight;
			fContentHeight += udpScrollView.fTopY;
		} 
		else 
		{
			// The extra cell is a bottom margin; the panel height and one cell are then subtracted
			// to get the distance the content can travel.
			fContentHeight = ((float)udpScrollView.ItemCount + 1f) * udpScrollView.CellHeight;		// Add one more to bottom margin
			fContentHeight -= fPanelHeight + udpScrollView.CellHeight;
		}			

		// A negative height means the content fits in the panel, so the range collapses to the
		// top.
		if (fContentHeight < 0) 
		{
			fContentHeight = fContentTop;
		} 
		else 
		{
			fContentHeight += fContentTop;
		}

		// Determine the height of display
		float fDisplayHeight = fContentHeight - fContentTop;

		// Return if the panel is sise enough to display the whole content
		if (fDisplayHeight < fPanelHeight) 
		{
			// With nothing to scroll, both sprites are hidden.
			usBackground.enabled = false;
			usForeground.enabled = false;
			
			return;
		}

		// Turn on the inactivated scroll
		usBackground.enabled = true;
		usForeground.enabled = true;

		// Determine the height of display indicator		
		float fDisplaySpriteHeight = fPanelHeight / fDisplayHeight;
		// The ratio is halved because the draw region below uses twice the height. For example, a
		// panel of 200 over a display of 800 gives 0.125 here and a span of 0.25.
		fDisplaySpriteHeight *= 0.5f;

		// This keeps the handle at least fLeastSpriteSize pixels tall, measured relative to the
		// foreground sprite's height.
		float fForeLeastRelativeSize = fLeastSpriteSize / usForeground.height;
		fForeLeastRelativeSize *= 0.5f;

		float fFinalForeHeight = fDisplaySpriteHeight < fForeLeastRelativeSize ? fForeLeastRelativeSize : fDisplaySpriteHeight;	
		float fFinalForeMaxY = fDisplaySpriteHeight;	
		float fFinalForeMinY = 1f - fFinalForeMaxY;

		// Here I need the value of position and height to scroll display sprite
		// position to move Y amount, height to resize
		float fPositionY = Mathf.InverseLerp (fContentTop, fContentHeight, tmScrollView.localPosition.y);

		// The position is scaled to the track left over after the handle and then flipped, so
		// scroll position 0 puts the handle at the top.
		fPositionY *= (1f - fFinalForeHeight * 2f);
		fPositionY = 1f - fPositionY;

		// Modify the fore part's mask level
		usForeground.drawRegion = new Vector4 (0f, fPositionY - fFinalForeHeight * 2f, 1f, fPositionY);

	}	// Update
}	// class UICustomScroll
