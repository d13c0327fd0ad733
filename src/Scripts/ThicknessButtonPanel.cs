/*
 * Collects the ThicknessButton components beneath it at Start. It can then give all of them one
 * icon colour, or update their selected markers so that only buttons matching DrawingManager's
 * current thickness show one.
 */
using UnityEngine;

public class ThicknessButtonPanel : MonoBehaviour {

	public ThicknessButton[] thicknessButton;

	void Start() {

		thicknessButton = GetComponentsInChildren<ThicknessButton> ();

	}

	public void SetColor(Color color) {

		foreach (ThicknessButton button in thicknessButton) {

			button.SetColor(color);

		}

	}

	public void RefreshSelected() {

		foreach (ThicknessButton button in thicknessButton) {

			if (button.thickness == DrawingManager.instance.selectedThickness) {

				button.selected.gameObject.SetActive (true);
			
			} else {

				button.selected.gameObject.SetActive (false);
			
			}

		}

	}
	
}
