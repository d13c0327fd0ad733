/*
 * Shows one colour choice. Setup stores the colour and shows the buddy sprite when it is
 * uncollected or the plain colour sprite when it is collected. It then tints both sprites and the
 * button's pressed, hover and default states with that colour. Awake must cache the UIButton
 * before Setup is called.
 */
using UnityEngine;

public class UIColorButton : MonoBehaviour 
{
	#region Public Properties
	public EpicColor epicColor;
	public Color color;
	public bool collected = false;
	public UISprite colorSprite;
	public UISprite buddySprite;
	#endregion
	
	private UIButton _button;
	
	public void Awake()
	{
		_button = GetComponent<UIButton>();
	}
	
	public void Setup(EpicColor newColor, bool collect)
	{
		epicColor = newColor;
		color = EpicColors.GetColorFromEnum(epicColor);
		collected = collect;
		if(!collected)
		{
			buddySprite.enabled = true;
			colorSprite.enabled = false;
		}
		else
		{
			buddySprite.enabled = false;
			colorSprite.enabled = true;
		}
		_button.pressed = _button.hover = _button.defaultColor = colorSprite.color = buddySprite.color = color;
	}

	public void SetScale(Vector3 scale)
	{
		buddySprite.transform.localScale = scale;
		colorSprite.transform.localScale = scale;
	}
}
