/*
 * Small UI helpers: a button sprite set, the platform activity spinner, and conversion of a
 * RectTransform into a screen rectangle.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct ButtonState
{
	public Sprite normalSprite;
	public Sprite pressedSprite;
	public Sprite disabledSprite;

	/// <summary>
	/// Needs a Button whose target graphic is an Image, which is resized to the normal sprite.
	/// </summary>
	public void SetButtonState(Button button)
	{
		SpriteState spstate = new SpriteState();
		spstate.pressedSprite = pressedSprite;
		spstate.disabledSprite = disabledSprite;
		button.spriteState = spstate;
		Image image = button.targetGraphic as Image;
		image.sprite = normalSprite;
		image.SetNativeSize();
	}
}

public class SaUI
{
	public static void StartActivityIndicator()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
    }

	public static void StopActivityIndicator()
	{
		Handheld.StopActivityIndicator();
	}
	
	/// <summary>
	/// GetWorldCorners lists corners clockwise from bottom-left, so index 1 is top-left and 3 is
	/// bottom-right. The rect starts at the top-left screen point and has positive width and
	/// height. Without a main camera an empty rect is returned.
	/// </summary>
	public static Rect ToScreenRect(RectTransform rcTrans)
	{
		var wconners = new Vector3[4];
		rcTrans.GetWorldCorners(wconners);
		var cam = Camera.main;
		if (null != cam)
		{
			var start_pt = cam.WorldToScreenPoint(wconners[1]);
			var end_pt = cam.WorldToScreenPoint(wconners[3]);
			return new Rect(start_pt.x, start_pt.y, end_pt.x - start_pt.x, start_pt.y - end_pt.y);
		}
		return new Rect(0f, 0f, 0f, 0f);
	}
}
