/*
 * Turns a finished finger drawing into a rain cloud that later shrinks away and destroys itself.
 * When Complete runs, a large enough drawing gets a particle system whose mesh is an outline built
 * from its points, plus an effect-bounds object placed below it; a small one starts shrinking at
 * once. Update counts down rainTime, then disappearTime, shrinking the object from the scale
 * Complete recorded. While drawing, GetProjectedPosition tries to place the cloud so the point
 * below it lands on a Rainable collider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RainDrawing : AdaptiveDrawing 
{
	public GameObject rainParticleSystem;
	public ParticleEmitter rainParticleEmitter;
	public GameObject rainEffectBounds;
	public Mesh rainMesh;

	public bool raining = false;
	public float rainTime = 3;
	public float disappearTime = 1.5f;

	/// <summary>
	/// Offset from the cloud to its effect point; used both to place the effect bounds and to aim
	/// the capsule cast in GetProjectedPosition.
	/// </summary>
	private Vector3 _effectOffset = new Vector3(0, -8, 6);
	private Vector3 _effectScale = new Vector3(10, 10, 20);	
	private float _rainTimer = 0;
	private bool _disappearing = false;
	private float _disappearTimer = 0;
	private Vector3 _initialScale;

	public override void Awake()
	{
		base.Awake();
		drawingType = DrawingType.Rain;
		_lineColor = EpicColors.Blue;
		heightOffset = 18;
	}

	public override Drawing NewDrawingOfThisType()
	{
		GameObject rainObject = new GameObject();
		RainDrawing rain = rainObject.AddComponent<RainDrawing>();
		rain.gameObject.name = "rain";
		return rain;
	}

	public override void Update()
	{
		base.Update();
		if (!_disappearing)
		{
			if (raining)
			{
				_rainTimer -= Time.deltaTime;
				if (_rainTimer <= 0)
				{
					_disappearing = true;
					_disappearTimer = disappearTime;
				}
			}
		}
		else
		{
			_disappearTimer -= Time.deltaTime;
			if (raining) // so we don't insta-kill the particles
			{
				// Particles stop and the bounds are destroyed once the scale falls to 80% of the
				// initial scale, while the cloud itself keeps shrinking.
				if (transform.localScale.x <= 0.8f * _initialScale.x)
				{
					raining = false;
					rainParticleEmitter.emit = false;
					Destroy(rainEffectBounds.gameObject);
				}
			}
			// Ease-in shrink: with disappearTime 1.5 and 0.75 left, progress is 0.5, squared 0.25,
			// so the scale is 75% of initial.
			transform.localScale = Vector3.Lerp(_initialScale, Vector3.zero, Mathf.Pow(1 - _disappearTimer / disappearTime, 2));
			if (_disappearTimer <= 0)
			{
				_disappearing = false;
				Destroy(gameObject);
			}
		}
	}

	public override void Complete()
	{
		base.Complete();
		// Rain needs more than one line, or a single line whose 2D bounds have a squared size
		// above 1.
		if (lines.Count > 1 || lines[0].abstractBounds2d.size.sqrMagnitude > 1)
			CreateRain();
		else
		{
			_disappearing = true;
			_disappearTimer = disappearTime;
		}
		// Update's shrink lerps from this value, so it has to be set before disappearing starts.
		_initialScale = transform.localScale;
	}

	public void CreateRain()
	{
		if (!raining)
		{
			GetRainMesh();
			rainParticleSystem = Instantiate(DrawingManager.instance.rainParticlesObject) as GameObject;
			rainParticleSystem.transform.parent = transform;
			rainParticleSystem.name = "rain particles";
			rainParticleSystem.transform.position = transform.position;
			rainParticleSystem.GetComponent<MeshFilter>().mesh = rainMesh;
			rainParticleEmitter = rainParticleSystem.GetComponent<ParticleEmitter>();
			rainParticleEmitter.emit = true;
			rainParticleSystem.transform.localScale = Vector3.one;
			
			_rainTimer = rainTime;
			raining = true;
		}

		// The bounds are spawned on each call, even when rain was already running; x is scaled to
		// 1.8 times the drawing width.
		rainEffectBounds = Instantiate(DrawingManager.instance.rainEffectObject) as GameObject;
		rainEffectBounds.transform.position = transform.position + _effectOffset;
		_effectScale = new Vector3(width * 1.8f, _effectScale.y, _effectScale.z);
		rainEffectBounds.transform.localScale = _effectScale;
	}

	public void GetRainMesh()
	{
		List<Vector3> allPoints = new List<Vector3>();
		foreach (Line line in lines)
			allPoints.AddRange(line.abstractPoints);
		allPoints.Sort(DrawingUtilities.SortVector3);
		if (allPoints.Count > 3)
		{
			List<Vector3> newPointsStage1 = new List<Vector3>();
			Vector3 pointA = allPoints[0];
			allPoints.RemoveAt(0);
			Vector3 pointB = allPoints[allPoints.Count-1];
			allPoints.RemoveAt(allPoints.Count-1);
			foreach (Vector3 point in allPoints)
			{
				// The sign tells which side of line A to B the point lies on: with A=(0,0) and
				// B=(2,0), P=(1,-1) gives -2 and is kept, while P=(1,1) gives 2 and is dropped.
				float f = (pointA.x - point.x) * (pointB.y - point.y) - (pointB.x - point.x) * (pointA.y - point.y);
				if (f < 0)
				{
					newPointsStage1.Add(point);
				}
			}
			allPoints.Clear();
			newPointsStage1.Add(pointB);

			List<Vector3> newPointsStage2 = new List<Vector3>();
			newPointsStage2.Add(pointA);
			while (newPointsStage1.Count != 0)
			{
				newPointsStage2.Add(newPointsStage1[0]);
				newPointsStage1.RemoveAt(0);
				// The middle of the last three points is removed while they do not turn the
				// required way (f >= 0, which includes collinear points), leaving a convex chain
				// from A to B.
				while (newPointsStage2.Count >= 3)
				{
					int u = newPointsStage2.Count - 1;
					Vector2 vector1 = newPointsStage2[u];
					Vector2 vector2 = newPointsStage2[u - 1];
					Vector2 vector3 = newPointsStage2[u - 2];
					float f = (vector3.x - vector2.x) * (vector1.y - vector2.y) - (vector1.x - vector2.x) * (vector3.y - vector2.y);
					if (f >= 0)
						newPointsStage2.RemoveAt(u-1);
					else
						break;
				}
			}
			allPoints.AddRange(newPointsStage2);
		}
		// The outline is laid out as a line mesh 0.1 wide in the XY plane, and only its mesh is
		// kept for the particles.
		Line line2 = new Line(_lineShader, _lineColor, 0.1f, LineMeshType.XY, transform);
		Vector3 p = allPoints[0];
		for (int i = 0; i < allPoints.Count - 1; i++)
		{
			Vector3 q = allPoints[i+1];
			line2.AddSegment(p, q);
			p = q;
		}
		rainMesh = line2.mesh;
		line2 = null;
	}

	protected override Vector3 GetProjectedPosition(Vector3 screenPoint)
	{
		Vector3 heightDelta = Vector3.zero;
		RaycastHit hit;
		Ray fakeCameraRay = mainCamera.ScreenPointToRay(mainCamera.WorldToScreenPoint(worldPoint + _effectOffset));
		Vector3 effectPoint = Vector3.zero;
		
		Debug.DrawRay(fakeCameraRay.origin, fakeCameraRay.direction * 1000, Color.red,10);

		float extraRadius = width / 2;
		
		float radius = height / 2;

		Vector3 a = fakeCameraRay.origin;
		// The endpoints sit extraRadius minus radius on either side, so the capsule spans the full
		// width: width 10 and height 4 give radius 2, endpoints at plus and minus 3, and a total
		// span of 10.
		a.x -= (extraRadius - radius);

		Vector3 b = fakeCameraRay.origin;
		b.x += (extraRadius - radius);

		Debug.DrawRay(a, fakeCameraRay.direction * 1000, Color.green,10);
		Debug.DrawRay(b, fakeCameraRay.direction * 1000, Color.green,10);
		
		if (Physics.CapsuleCast(a,b,radius, fakeCameraRay.direction, out hit, 1000, LayerMaskConstants.Rainable))
		{
			effectPoint = hit.point;
			Debug.Log("Found a rainable! "+hit.collider.name+", "+hit.collider.transform.position);
		}
		
		// A zero vector means no hit, so a hit exactly at the world origin counts as none.
		if (effectPoint != Vector3.zero)
		{
			Vector3 desiredPosition = effectPoint - _effectOffset;
			Debug.Log("EffectPoint: "+effectPoint+". Offset: "+_effectOffset+". DesiredPosition: "+desiredPosition);
			Ray newRay = mainCamera.ScreenPointToRay(screenPoint);
			Vector3 j = desiredPosition - newRay.origin;
			// This is the distance along the screen ray to its closest point to desiredPosition,
			// so the cloud stays under the finger.
			float project = Vector3.Dot(newRay.direction, j);
			return newRay.origin + newRay.direction * project;
		}
		else if (heightOffset != 0)
		{
			float angle = mainCamera.transform.rotation.eulerAngles.x * Mathf.PI / 180.0f;
			// Pushes the point back by heightOffset along the camera's pitch: at 90° this moves it
			// 18 down with the default offset; worldPoint keeps this change.
			heightDelta = new Vector3(0,Mathf.Sin(angle), Mathf.Cos(angle)) * -heightOffset;
			worldPoint += heightDelta;
		}
		
		Vector3 result = worldPoint;
		
		Ray r = mainCamera.ScreenPointToRay(screenPoint);
		r.origin += heightDelta;
		
		if (Physics.Raycast(r, out hit, 10000, (int)_layerMask))
		{
			result = hit.point;
		}
		return result;
	}
}
