using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* FlashColor flashes the renderers under it in a colour, e.g. red when the Goblin King is hit: StartFlash(colour, times)
turns them to the colour and back the given number of times. A new flash replaces the one running. */
public class FlashColor : MonoBehaviour
{
	public float flashTime = 0.1f;

	private List<Material> _materials = new List<Material>();
	private List<Color> _colors = new List<Color>();

	void Awake()
	{
		foreach(Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			Material material = r.material;
			if(material != null)
			{
				_materials.Add(material);
				_colors.Add(material.color);
			}
		}
	}

	public void StartFlash(Color color, int times)
	{
		StopAllCoroutines();
		SetColor(color, true);
		StartCoroutine(Flash(color, times));
	}

	private IEnumerator Flash(Color color, int times)
	{
		for(int i = 0; i < times; i++)
		{
			SetColor(color, false);
			yield return new WaitForSeconds(flashTime);
			SetColor(color, true);
			yield return new WaitForSeconds(flashTime);
		}
	}

	private void SetColor(Color color, bool original)
	{
		for(int i = 0; i < _materials.Count; i++)
		{
			if(_materials[i] != null)
			{
				_materials[i].color = original ? _colors[i] : color;
			}
		}
	}
}
