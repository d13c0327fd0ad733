using UnityEngine;

/// <summary>
/// Shifts the material's render queue by offset once at start; reading material gives the renderer
/// its own instance.
/// </summary>
public class RenderQueueOffset : MonoBehaviour 
{
	public int offset = 0;

	// Use this for initialization
	void Start () 
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend)
		{
			rend.material.renderQueue += offset;
		}
	}
}
