/*
 * Tracks four corner transforms and maps points from the quad's starting rectangle into the
 * current corner layout. Awake records the original left edge, bottom edge, width and height.
 * Update recomputes the edge lengths whenever a corner moves and sets needDistort, which nothing
 * in this class clears.
 */
using UnityEngine;

public class Distortion : MonoBehaviour
{
	public Transform TL;
	public Transform TR;
	public Transform BL;
	public Transform BR;

	public Vector3 TLold;
	public Vector3 TRold;
	public Vector3 BLold;
	public Vector3 BRold;

	public float topWidth;
	public float bottomWidth;
	public float leftHeight;
	public float rightHeight;
	
	public bool changed = true;
	public bool needDistort = true;
	public bool actionTrigger = false;
	public bool actionEndTrigger = false;
	
	public float oTLX;
	public float oBLY;
	public float oWidth;
	public float oHeight;
	
	private bool _wasTriggerActive;
	
	public Animator animator;
	
	// Use this for initialization
	void Awake ()
	{
		TLold = TL.localPosition;
		TRold = TR.localPosition;
		BLold = BL.localPosition;
		BRold = BR.localPosition;
		
		oTLX = TLold.x;
		oBLY = BLold.y;
		
		// Widths and heights are signed differences, so a corner crossing its neighbour makes them
		// negative.
		topWidth = TR.localPosition.x - TL.localPosition.x;
		bottomWidth = BR.localPosition.x - BL.localPosition.x;
		leftHeight = TL.localPosition.y - BL.localPosition.y;
		rightHeight = TR.localPosition.y - BR.localPosition.y;
		
		oWidth = topWidth;
		oHeight = leftHeight;
		
		animator = GetComponent<Animator>();
	}
	
	void Update ()
	{
		if (TL != null)
		{
			//bizarrely, v3 equality is off by about 0.0000025 -- weird floating point error
			changed = TL.localPosition != TLold
				|| TR.localPosition != TRold 
				|| BL.localPosition != BLold 
				|| BR.localPosition != BRold;
		}
		
		// Old positions are refreshed every frame, so changed reports only movement since the
		// previous Update.
		TLold = TL.localPosition;
		TRold = TR.localPosition;
		BLold = BL.localPosition;
		BRold = BR.localPosition;
		
		if(changed)
		{
			needDistort = true;

			topWidth = TR.localPosition.x - TL.localPosition.x;
			bottomWidth = BR.localPosition.x - BL.localPosition.x;
			leftHeight = TL.localPosition.y - BL.localPosition.y;
			rightHeight = TR.localPosition.y - BR.localPosition.y;
		}
	}
	
	public Vector3 Distort (Vector3 point)
	{
		// uv is the point's 0-to-1 place in the original rectangle. For example, take corners
		// TL(0,1), TR(1,1), BL(0,0), BR(1,0) with TR moved to (2,1): point (1,1) has uv (1,1), x
		// becomes topWidth 2 plus TL.x 0, which is 2, and y becomes rightHeight 1 plus BR.y 0,
		// which is 1, giving (2,1).
		Vector3 uv = new Vector3( (point.x - oTLX)/oWidth, (point.y - oBLY)/oHeight);
		
		point.x =	( 1 - uv.y ) * (bottomWidth * uv.x + BL.localPosition.x ) + 
			uv.y * ( topWidth * uv.x + TL.localPosition.x );
		point.y = 	( 1 - uv.x ) * (leftHeight * uv.y + BL.localPosition.y ) +
			uv.x * ( rightHeight * uv.y + BR.localPosition.y );
		
		return point;
	}
	
	/// <summary>
	/// Uses the same mapping as the returning overload but writes straight into the caller's
	/// vector.
	/// </summary>
	public void Distort (ref Vector3 point)
	{
		Vector3 uv = new Vector3( (point.x - oTLX)/oWidth, (point.y - oBLY)/oHeight);
		
		point.x =	( 1 - uv.y ) * (bottomWidth * uv.x + BL.localPosition.x ) + 
					uv.y * ( topWidth * uv.x + TL.localPosition.x );
		point.y = 	( 1 - uv.x ) * (leftHeight * uv.y + BL.localPosition.y ) +
					uv.x * ( rightHeight * uv.y + BR.localPosition.y );
	}
	
	public void InteractAction()
	{
		// This only raises the flag; nothing in this class reads or clears it.
		actionTrigger = true;
	}
	
	public void EndAction()
	{
		actionEndTrigger = true;
	}
}
