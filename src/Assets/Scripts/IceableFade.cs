/*
 * Freezable bounds that, once iced, lerp the material color toward transparent with a growing
 * factor, so the fade speeds up, and destroy the object after just over one second.
 */
using System;
using UnityEngine;

public class IceableFade : IceableBounds
{
	private float _fadeCounter;

	private void Update()
	{
		if (iced)
		{
			_fadeCounter += Time.deltaTime;
			renderer.material.color = Color.Lerp(renderer.material.color, Color.clear, _fadeCounter);
			if (_fadeCounter > 1f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public override void OnIced()
	{
		base.OnIced();
	}
}
