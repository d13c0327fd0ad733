using UnityEngine;

/* UIPencilBar is the in-game bar of pencils: one button for each pencil the player can draw with in the world
(leaf, wire, egg, ice, rain). Only the pencils collected in the save data show; a click starts that drawing. */
[RequireComponent(typeof(TweenPosition))]
public class UIPencilBar : MonoBehaviour
{
	public UIButton leafButton;
	public UIButton wireButton;
	public UIButton eggButton;
	public UIButton iceButton;
	public UIButton rainButton;

	private TweenPosition _tweenPosition;

	void Awake()
	{
		_tweenPosition = GetComponent<TweenPosition>();
	}

	void Start()
	{
		Listen(leafButton, DrawingManager.instance.StartLeaf);
		Listen(wireButton, DrawingManager.instance.StartWire);
		Listen(eggButton, DrawingManager.instance.StartEgg);
		Listen(iceButton, DrawingManager.instance.StartIce);
		Listen(rainButton, DrawingManager.instance.StartRain);
		RefreshButtons();
	}

	private void Listen(UIButton button, UIEventListener.VoidDelegate onClick)
	{
		if(button != null)
		{
			UIEventListener.Get(button.gameObject).onClick += onClick;
		}
	}

	public void Show()
	{
		RefreshButtons();
		if(_tweenPosition.tweenFactor < 0.5f)
		{
			UISoundController.instance.PlayBarShowSound();
		}
		_tweenPosition.PlayForward();
	}

	public void Hide()
	{
		if(_tweenPosition.tweenFactor > 0.5f)
		{
			UISoundController.instance.PlayBarHideSound();
		}
		_tweenPosition.PlayReverse();
	}

	public void RefreshButtons()
	{
		SetButton(leafButton, DrawingType.Leaf);
		SetButton(wireButton, DrawingType.Wire);
		SetButton(eggButton, DrawingType.Egg);
		SetButton(iceButton, DrawingType.Ice);
		SetButton(rainButton, DrawingType.Rain);
	}

	private void SetButton(UIButton button, DrawingType pencil)
	{
		if(button != null)
		{
			button.gameObject.SetActive(DLCManager.instance.collectedPencils.Contains(pencil));
		}
	}
}
