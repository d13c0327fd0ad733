/*
 * A button for one stroke thickness. At Start it shows its selected marker if DrawingManager
 * already uses that thickness. SetThickness applies the thickness and then has the panel refresh
 * every marker.
 */
using UnityEngine;

public class ThicknessButton : MonoBehaviour {

	public float thickness;
	public UISprite icon;
	public UISprite selected;
	ThicknessButtonPanel _buttonPanel;

	public void Start() {

		_buttonPanel = FindObjectOfType<ThicknessButtonPanel>();

		if (DrawingManager.instance.selectedThickness == thickness) {

			selected.gameObject.SetActive(true);

		}

	}

	public void SetThickness() {

		DrawingManager.instance.SetThickness(thickness);
		_buttonPanel.RefreshSelected ();

	}

	public void SetColor(Color color) {

		icon.color = color;

	}
	
}
