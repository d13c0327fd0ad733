using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Bucket to be watered to reveal Sleeping Miner
/// </summary>
public class Level4Bucket : Rainable {

	/// <summary>
	/// The wireable component
	/// </summary>
	private Wireable _wireableScript;

	/// <summary>
	/// Animation for bulging miners
	/// </summary>
	private Animator _anim;

	/// <summary>
	/// Count of the number of connected wires. Used for knowing when to check for dynamite.
	/// </summary>
	private int _lastConnectedWires = 0;

	/// <summary>
	/// Setup;
	/// </summary>
	private void Start () {
		_wireableScript = GetComponent<Wireable>();
		// Wiring stays disabled until the bucket is rained on. OnRain turns it back on.
		_wireableScript.enabled = false;
		_anim = GetComponentInChildren<Animator>();
	}
	
	/// <summary>
	/// Only check when the wire count changes.
	/// </summary>
	private void Update () {
		// Any change in the count, whether up or down, starts a check. A steady count starts
		// nothing.
		if(_lastConnectedWires != _wireableScript.connectedWires.Count)
		{
            _lastConnectedWires = _wireableScript.connectedWires.Count; 
            // Each change starts its own coroutine. Every coroutine reads the wire list as it is
            // 0.5 s later, not as it was at the change.
            StartCoroutine(WaitCheckForDynamite());
		}
	}

    /// <summary>
    /// Waits then checks for dynamite
    /// </summary>
    IEnumerator WaitCheckForDynamite()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (WireDrawing wire in _wireableScript.connectedWires)
        {
            foreach (Wireable wirable in wire.connectedInputs)
            {
                // A Dynamite-tagged object without a Dynamite component is skipped.
                if (wirable.tag == "Dynamite")
                {
                    Dynamite dyn = wirable.GetComponent<Dynamite>();
                    if (dyn)
                    {
                        dyn.Explode();
                    }
                }
            }
        }
    }

	/// <summary>
	/// Enable the Wireable script
	/// Trigger the bulging miners
	/// </summary>
	public override void OnRain ()
	{
		base.OnRain();
		_wireableScript.enabled = true;
		_anim.SetTrigger("Rain");
	}
}
