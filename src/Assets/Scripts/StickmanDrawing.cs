/*
 * Turns a finished stick-figure drawing (lines, or a textured image) into a character body. It
 * fits the drawing to a distortion frame and estimates the head, eyes, hands and feet from the
 * drawing's geometry. It keeps child transforms at those points so other objects can follow them.
 * Complete and LoadImage fill the feature fields; FindHead must run before FindEyes and FindHands
 * because both read the head rectangle, and FindHands also reads the feet. Update moves the child
 * anchors through the distortion each frame, while UpdateLines, ForceDistort and Kill act on
 * whichever of image mesh, combined mesh or individual lines is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StickmanDrawing : CanvasDrawing {
	/// <summary>
	/// Owning stickman; may stay null, and every use below is guarded by a Unity null check, so the
	/// drawing also works on its own.
	/// </summary>
	private Stickman _parentStickman;
	/// <summary>
	/// Final size of the fitted drawing: MatchBounds and LoadImage scale the transform to this
	/// length (or multiply by it for intro), and anchor transforms get this uniform scale.
	/// </summary>
	public float stickmanScale = .9f;

	/// <summary>
	/// Feature points in the drawing's own coordinates before distortion; null until found or
	/// copied from the parent's features. Update and Complete map them through the distortion into
	/// the matching World child transforms, treating null as the origin.
	/// </summary>
	public Vector3? leftFoot;
	public Vector3? rightFoot;
	public Transform leftFootWorld;
	public Transform rightFootWorld;

	public Vector3? leftHand;
	public Vector3? rightHand;
	public Transform leftHandWorld;
	public Transform rightHandWorld;

	public Vector3? leftEye;
	public Vector3? rightEye;
	public Transform leftEyeWorld;
	public Transform rightEyeWorld;

	/// <summary>
	/// centerWorld follows the distorted drawing origin and headWorld the distorted center of head.
	/// </summary>
	public Transform centerWorld;
	public Transform headWorld;
	/// <summary>
	/// Head bounding rectangle with yMax as its top edge; built by FindHead or derived from the
	/// eyes in LoadImage, and read by FindEyes and FindHands.
	/// </summary>
	public Rect head;

	/// <summary>
	/// intro keeps the raw width and height ratios in MatchBounds instead of normalizing them;
	/// forceDraw turns off the off-screen skip in Update.
	/// </summary>
	public bool intro;
	public bool forceDraw;

	public Color contrast;

	/// <summary>
	/// Creates one empty child per anchor, all at the local origin, so Update and Complete can move
	/// them without null checks.
	/// </summary>
	public override void Awake() { 
		base.Awake();
		rightHandWorld = new GameObject().transform;
		rightHandWorld.parent = transform;
		rightHandWorld.localPosition = Vector3.zero;
		rightHandWorld.name = "Right Hand";
		leftHandWorld = new GameObject().transform;
		leftHandWorld.parent = transform;
		leftHandWorld.localPosition = Vector3.zero;
		leftHandWorld.name = "Left Hand";

		rightFootWorld = new GameObject().transform;
		rightFootWorld.parent = transform;
		rightFootWorld.localPosition = Vector3.zero;
		rightFootWorld.name = "Right Foot";
		leftFootWorld = new GameObject().transform;
		leftFootWorld.parent = transform;
		leftFootWorld.localPosition = Vector3.zero;
		leftFootWorld.name = "Left Foot";

		rightEyeWorld = new GameObject().transform;
		rightEyeWorld.parent = transform;
		rightEyeWorld.localPosition = Vector3.zero;
		rightEyeWorld.name = "Right Eye";
		leftEyeWorld = new GameObject().transform;
		leftEyeWorld.parent = transform;
		leftEyeWorld.localPosition = Vector3.zero;
		leftEyeWorld.name = "Left Eye";

		centerWorld = new GameObject().transform;
		centerWorld.parent = transform;
		centerWorld.localPosition = Vector3.zero;
		centerWorld.name = "Center";
		headWorld = new GameObject().transform;
		headWorld.parent = transform;
		headWorld.localPosition = Vector3.zero;
		headWorld.name = "Head";
	}

	public void SetStickman(Stickman parentStickman)
	{
		_parentStickman = parentStickman;
	}

	public override void Start() { 
		base.Start();
		// Any type other than Friend is forced to Stickman, so only friends keep their own type
		// and get blue lines.
		if (drawingType != DrawingType.Friend)
		{
			drawingType = DrawingType.Stickman;
			_lineColor = EpicColors.Orange;
		}
		else
		{
			_lineColor = EpicColors.Blue;
		}
	}

	public override void Update()
	{
		// While the drawing is still being drawn, the base update runs unconditionally and the
		// anchors are not touched, since no feature points exist yet.
		if (!completed)
		{
			base.Update();
			return;
		}
		// Once complete, a stickman whose bounds lie wholly outside the camera frustum skips the
		// whole update, line updates included; forceDraw, a missing parent or a missing camera
		// keeps it updating.
		if (_parentStickman && forceDraw == false && MainCamera.instance && 
			!GeometryUtility.TestPlanesAABB(MainCamera.instance.frustum, _parentStickman.bounds)) {
			return;
		}

		base.Update();

		// Anchors are repositioned every frame after the base update, so they follow the
		// distortion's current shape.
		if (distortion)
		{
			rightHandWorld.localPosition = distortion.Distort(rightHand.GetValueOrDefault());
			leftHandWorld.localPosition = distortion.Distort(leftHand.GetValueOrDefault());
			rightEyeWorld.localPosition = distortion.Distort(rightEye.GetValueOrDefault());
			leftEyeWorld.localPosition = distortion.Distort(leftEye.GetValueOrDefault());
			rightFootWorld.localPosition = distortion.Distort(rightFoot.GetValueOrDefault());
			leftFootWorld.localPosition = distortion.Distort(leftFoot.GetValueOrDefault());

			// The origin and the head center are distorted in place through the ref overload
			// rather than the returning one.
			Vector3 center = Vector3.zero;
			distortion.Distort(ref center);
			centerWorld.localPosition = center;

			Vector3 headPosition =  head.center;
			distortion.Distort(ref headPosition);
			headWorld.localPosition = headPosition;
		}
	}
	
	public bool useImage;

	public override void UpdateLines()
	{
		// In image mode the textured grid is updated and drawn directly each frame with this
		// transform's matrix and layer, and the per-line drawing is skipped; when the mesh reports
		// dead the drawing flags itself for destruction.
		if (useImage && _imageMesh != null)
		{
			_imageMesh.Update();
			Graphics.DrawMesh(_imageMesh.mesh, transform.localToWorldMatrix, _imageMesh.material, gameObject.layer);
			if (_imageMesh.dead)
			{
				destroy = true;
			}
			return;
		}
		else
		{
			base.UpdateLines();
		}
	}

	public override bool LoadDrawing(DrawingData drawingData, bool skipComplete = false)
	{
		// Rotation is reset before loading so the base load works on an unrotated transform;
		// Complete tilts it again when a parent exists.
		transform.rotation = Quaternion.Euler(0, 0, 0);
        return base.LoadDrawing(drawingData, skipComplete);
    }

	/// <summary>
	/// Textured grid used instead of lines when useImage is set; created by LoadImage and reused
	/// unless a new mesh is requested.
	/// </summary>
	DrawingMesh _imageMesh;

	/// <summary>
	/// Size before width and height are overwritten with the distortion frame's size.
	/// </summary>
	public float heightPreDistortion;
	public float widthPreDistortion;

	/// <summary>
	/// On first use, or when createNewMesh is set, drops all lines, builds a 5 x 5 vertex grid,
	/// fits it to the distortion frame and fills the features from the parent; otherwise only swaps
	/// the material on the existing mesh. Needs distortion to be set and to carry an Animator.
	/// </summary>
	public void LoadImage(Material material, bool createNewMesh = false)
	{
		if (createNewMesh || _imageMesh == null)
		{

			transform.rotation = Quaternion.Euler(0, 0, 0);
			lines.Clear();
			useImage = true;
			Mesh mesh = new Mesh();

			//Number of Row adn Column of the grid (usually you can use this for tweaking the cloth)
			int rows = 5;
			// Square grid: 5 x 5 = 25 vertices forming 4 x 4 quads.
			int cols = rows;

			//all vertices including the repeated ones.
			int totalVertices = rows * cols;

			//number of Rows and Cols are reduce by 1 becasue the patches are between 2 rows and 2 cols
			int visibleSquares = rows - 1;

			//Just Change the amplitude to get the Grid bigger
			float amplitude = 10;

			//create the vertices Array for our mesh that the Mesh class uses.
			Vector3[] m_Vertices = new Vector3[totalVertices];

			//create the UV -> it is just an array of 2D Vectors. Here we generate them in a way that makes the image stretch all over the cloth.
			Vector2[] uvs = new Vector2[totalVertices];
			for (int x = 0; x < totalVertices; x++) {
				// Vertices run row by row: x % rows picks the column and x / rows (already integer
				// division) the row. With amplitude 10 and 4 quads per side, columns sit at -5,
				// -2.5, 0, 2.5, 5 and rows run from y = 5 down to y = -5; UVs map these to 0..1,
				// so the top row gets v = 1.
				float posX = x % rows * amplitude / visibleSquares - amplitude / 2;
				float posZ = Mathf.Floor(x / rows) * -amplitude / visibleSquares + amplitude / 2;

				//add Vertices
				m_Vertices[x] = new Vector3(posX, posZ, 0);


				//add Uvs
				uvs[x] = new Vector2((posX + amplitude/ 2)/amplitude, (posZ + amplitude / 2) / amplitude);
			}

			//this is the number of triangles that the mesh is going to have.
			int numTriangles = visibleSquares * visibleSquares * 6;

			//triangles tells Unity's Mesh class, how to build triangles out of the m_Vertices.
			int[] triangles = new int[numTriangles];

			// edging never changes and stays 0; flc counts triangles and flc2 is the top-left
			// vertex of the current quad.
			int edging = 0;
			int currentIndex = 0;

			int flc = 0;
			int flc2 = 0;

			//This algorithm is going to loop for every square that gets created between a row and col
			for (int x = 0; x < numTriangles; x+=3) {

				//this alternates between the two triangles of each square
				if (flc % 2 == 0) {
					// Even triangle of a quad: top-left, top-right, bottom-left; for flc2 = 0 this
					// is (0, 1, 5). currentIndex keeps the top-right vertex for the odd triangle.
					currentIndex = edging + flc2 + 1;

					triangles[x] = flc2 + edging;
					triangles[x + 1] = currentIndex;
					triangles[x + 2] = flc2 + edging + rows;

					//do +1
					flc2 = flc2 + 1;

					//check if we are at the end of a row here:
					if (flc2 % rows - (visibleSquares) == 0) {
						// flc2 reaching 4, the last column, means this row of quads is done, so it
						// jumps to 5, the first vertex of the next row; after 16 quads all 96
						// indices are filled.
						flc2 = flc2 + 1;
					}
				} else {
					// Odd triangle: top-right, bottom-right, bottom-left; for the first quad (1,
					// 6, 5), completing the square with the even triangle.
					triangles[x] = currentIndex;
					triangles[x + 1] = currentIndex + rows;
					triangles[x + 2] = currentIndex + rows - 1;
				}
				flc = flc + 1;
			}

			//assign the vertices, triangles and uvs to the mesh
			mesh.vertices = m_Vertices;
			mesh.triangles = triangles;
			mesh.uv = uvs;

			_imageMesh = new DrawingMesh();
			_imageMesh.SetMesh(mesh, transform);
			_imageMesh.distortion = distortion;
			_imageMesh.material = material;
			distortion.transform.localPosition = Vector3.zero;
			// width and height first hold the texture's pixel size, used only for the aspect
			// ratio, and are replaced by the distortion frame's size further down.
			height = material.mainTexture.height;
			width = material.mainTexture.width;
			depth = 1.0f;

			// Normalizing keeps the aspect ratio and makes the scale's length equal stickmanScale:
			// ratios (3, 4) become (0.6, 0.8), then (0.54, 0.72) at 0.9. z is then forced to 1.
			transform.localScale = new Vector3(width/ distortion.topWidth, height/ distortion.leftHeight).normalized * stickmanScale;
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
			if (_parentStickman)
			{
				_parentStickman.SetColliderSize(transform.localScale);
			}

			// An image has no lines to analyse, so feature points come only from the parent's
			// features and otherwise keep their previous values. The head becomes a box running
			// from 3 to 1 below the left eye and reaching 1 past each eye sideways.
			bool hasFeatures = _parentStickman && _parentStickman.features;
			if (hasFeatures)
			{
				rightEye = _parentStickman.features.rightEye;
				leftEye = _parentStickman.features.leftEye;
				rightFoot = _parentStickman.features.rightFoot;
				leftFoot = _parentStickman.features.leftFoot;
				rightHand = _parentStickman.features.rightHand;
				leftHand = _parentStickman.features.leftHand;
				head = new Rect(leftEye.Value.x - 1, leftEye.Value.y - 3, rightEye.Value.x - leftEye.Value.x + 2, 2);
			}
			// completed is set here because the image bypasses the normal drawing flow; it lets
			// Update run its culling and anchor placement.
			SetRunSpeed();
			completed = true;

			rightHandWorld.localScale = Vector3.one * stickmanScale;
			leftHandWorld.localScale = Vector3.one * stickmanScale;
			rightEyeWorld.localScale = Vector3.one * stickmanScale;
			leftEyeWorld.localScale = Vector3.one * stickmanScale;
			headWorld.localScale = Vector3.one * stickmanScale;


			// Bounds come from the distortion's old corners (TL gives xMin and yMax, BR gives xMax
			// and yMin), and center is recomputed from them.
			yMax = distortion.TLold.y;
			xMin = distortion.TLold.x;
			yMin = distortion.BRold.y;
			xMax = distortion.BRold.x;


			widthPreDistortion = width;
			heightPreDistortion = height;

			width = distortion.topWidth;
			height = distortion.leftHeight;
			center = new Vector3(xMin + width/2, yMin + height/2, zMin + depth/2);


			// The parent adapts only after scale and bounds are final; the tilt here is 30 degrees
			// and only with rotateStickmanDrawing, unlike the fixed 35 degrees in Complete.
			if (_parentStickman)
			{
				_parentStickman.AdaptToStickman();
				if (_parentStickman.rotateStickmanDrawing)
				transform.rotation = Quaternion.Euler(30, 0, 0);
			}
			distortion.GetComponent<Animator>().SetBool("Done", true);
		}
		else
		{
			// Reused mesh: only the material changes; scale, bounds and features stay as they
			// were.
			_imageMesh.material = material;
		}
	}

	public override void Complete()
	{
		// Combined-mesh mode is off while the base completes and MatchBounds stretches the lines,
		// then the combined mesh is rebuilt from the stretched lines; useCombinedMesh ends as it
		// started.
		bool useCombinedBackup = useCombinedMesh;
		useCombinedMesh = false;
		base.Complete();

		MatchBounds();
		if (useCombinedBackup)
		{
			useCombinedMesh = true;
			combinedMesh = CombinedMesh.Get(this, _lineShader, lines);
		}
		bool hasFeatures = _parentStickman && _parentStickman.features;
		// FindHead runs even when features exist because the anchor code below reads head.center.
		// Without features the order is eyes, feet, then hands.
		FindHead();
		if (hasFeatures)
		{
			rightEye = _parentStickman.features.rightEye;
			leftEye = _parentStickman.features.leftEye;
			rightFoot = _parentStickman.features.rightFoot;
			leftFoot = _parentStickman.features.leftFoot;
			rightHand = _parentStickman.features.rightHand;
			leftHand = _parentStickman.features.leftHand;
		}
		else
		{
			FindEyes();
			FindFeet();
			FindHands();
		}
		// Run speed is derived from the feet, so it must follow their detection or copy.
		SetRunSpeed();
		if (distortion)
		{
			rightHandWorld.localPosition = distortion.Distort(rightHand.GetValueOrDefault());
			leftHandWorld.localPosition = distortion.Distort(leftHand.GetValueOrDefault());
			rightEyeWorld.localPosition = distortion.Distort(rightEye.GetValueOrDefault());
			leftEyeWorld.localPosition = distortion.Distort(leftEye.GetValueOrDefault());
			rightFootWorld.localPosition = distortion.Distort(rightFoot.GetValueOrDefault());
			leftFootWorld.localPosition = distortion.Distort(leftFoot.GetValueOrDefault());

			Vector3 center = Vector3.zero;
			distortion.Distort(ref center);
			centerWorld.localPosition = center;

			Vector3 headPosition =  head.center;
			distortion.Distort(ref headPosition);
			headWorld.localPosition = headPosition;

		}
		if (_parentStickman)
		{
			_parentStickman.AdaptToStickman();
			// With a parent the drawing is tilted 35 degrees about x after the parent adapts.
			transform.localRotation = Quaternion.Euler(35, 0, 0);
		}
		distortion.GetComponent<Animator>().SetBool("Done", true);
	}

	/// <summary>
	/// Checks the representations in the same order as Kill: image mesh, then combined mesh, then
	/// individual lines.
	/// </summary>
	public void ForceDistort()
	{

		if (useImage && _imageMesh != null)
		{
			_imageMesh.ForceDistort();
		}
		else if (useCombinedMesh && combinedMesh != null)
		{
			combinedMesh.ForceDistort();
		}
		else
		{
			foreach (var line in lines)
			{
				line.ForceDistort();
			}
		}
	}

	public void MatchBounds()
	{
		foreach (var line in lines)
		{
			// Lines are stretched to the current width and height before those are replaced by the
			// distortion's size below; the scale uses the same earlier values.
			line.Stretch(transform.position.x, transform.position.y, width, height, xMin, yMin);
		}
		transform.localScale = new Vector3(width/ distortion.topWidth, height/ distortion.leftHeight);
		// intro keeps the raw ratios, e.g. (3, 4) * 0.9 = (2.7, 3.6); otherwise they are
		// normalized as in LoadImage to length 0.9.
		if (intro)
		{
			transform.localScale = transform.localScale * stickmanScale;
		}
		else
		{
			transform.localScale = transform.localScale.normalized * stickmanScale;
		}
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
		if (_parentStickman)
		{
			_parentStickman.SetColliderSize(transform.localScale);
		}

		rightHandWorld.localScale = Vector3.one * stickmanScale;
		leftHandWorld.localScale = Vector3.one * stickmanScale;
		rightEyeWorld.localScale = Vector3.one * stickmanScale;
		leftEyeWorld.localScale = Vector3.one * stickmanScale;
		headWorld.localScale = Vector3.one * stickmanScale;


		yMax = distortion.TLold.y;
		xMin = distortion.TLold.x;
		yMin = distortion.BRold.y;
		xMax = distortion.BRold.x;

		widthPreDistortion = width;
		heightPreDistortion = height;

		width = distortion.topWidth;
		height = distortion.leftHeight;

	}

	/// <summary>
	/// Picks each foot as the lowest, outermost vertex in the bottom third of the drawing, one on
	/// each side of the midpoint between the leftmost and rightmost such vertices. It reads
	/// rendered mesh vertices, not abstract points, and leaves the feet unchanged when nothing lies
	/// below the foot line.
	/// </summary>
	public void FindFeet()
	{
		List<Vector3> points = new List<Vector3>();
		Vector2 center;
		// Starting from the opposite edges lets the first vertex found move both extremes; they
		// end as the min and max x below the foot line.
		float furtherest = xMax;
		float furtherest2 = xMin;
		float footline = yMin + height / 3;
		
		foreach (var line in lines)
		{
			foreach (var point in line.mesh.vertices)
			{
				if (point.y < footline)
				{
					points.Add(point);
					if (point.x < furtherest)
					{
						furtherest = point.x;
					}
					if (point.x > furtherest2)
					{
						furtherest2 = point.x;
					}
				}
			}
		}

		var halfWay = (furtherest2 + furtherest) / 2;
		center = new Vector2(halfWay, footline);
		float highestScore = 0, highestScore2 = 0;
		foreach (Vector3 point in points)
		{
			// Score is the depth below the foot line plus half the horizontal distance from the
			// midpoint: with footline 3 and halfWay 0, point (-2, 0) scores 3 + 1 = 4. Every
			// collected point scores above 0, and points exactly on halfWay go to neither foot.
			var score = center.y - point.y + Mathf.Abs(center.x - point.x) * 0.5f;
			if (point.y < footline && point.x < halfWay && score > highestScore)
			{
				highestScore = score;
				leftFoot = point;
			}
			if (point.y < footline && point.x > halfWay && score > highestScore2)
			{
				highestScore2 = score;
				rightFoot = point;
			}
		}
	}

	/// <summary>
	/// Maps the scaled distance between the feet to a run speed: 0.85 or less gives 1.8, 7 or more
	/// gives 0.7, linear between. A scaled gap of 3.925 gives position 0.5 and speed 1.25; missing
	/// feet leave position 0 and speed 1.8.
	/// </summary>
	public void SetRunSpeed()
	{
		if (_parentStickman)
		{
			float minFeetDistance = .85f;
			float maxFeetDistance = 7;
			float position = 0;

			if (rightFoot.HasValue && leftFoot.HasValue)
			{
				position = ((Vector2.Distance(rightFoot.Value, leftFoot.Value) * transform.localScale.x) - minFeetDistance) / (maxFeetDistance - minFeetDistance);
			}
            _parentStickman.runSpeed = Mathf.Clamp(1.8f - position * 1.1f, .7f, 1.8f);
		}
	}

	/// <summary>
	/// Scans 50 horizontal bands from the top down and measures how wide the drawing is in each.
	/// Once a band is less than half as wide as the widest local peak so far, everything above it
	/// is taken as the head. A head wider than half the drawing is then trimmed at empty columns,
	/// and the result is padded by 10% on every side.
	/// </summary>
	public void FindHead()
	{
		var centerLine = xMin + width / 2;
		// The head starts as a zero-width rect on the vertical center line at the top edge; its
		// yMin keeps its earlier value unless a narrowing band is found.
		head.yMax = yMax;
		head.xMin = centerLine;
		head.xMax = centerLine;

		float iterations = 50;
		float lineHeight = height / iterations;
		float lastArea = 0;
		int? largestIndex = null;
		List<Rect> headSlices = new List<Rect>();
		for (int i = 0; i < iterations; i++)
		{
			Rect slice = new Rect();

			// Each band also starts zero-width at the center line, so its measured extent always
			// includes the center.
			slice.xMin = centerLine;
			slice.xMax = centerLine;
			slice.yMin = yMax - (i + 1) * lineHeight;
			slice.yMax = yMax - (i) * lineHeight;
			foreach (var line in lines)
			{
				for (int j = 0; j < line.abstractPoints.Count - 1; j++)
				{
					var point1 =  line.abstractPoints[j];
					var point2 =  line.abstractPoints[j+1];
					// b1 and b3 mean an endpoint is below the band, b2 and b4 above it; segments
					// with both ends on the same outside are skipped, and an outside endpoint is
					// moved to where the segment meets the band's top (cointercept1) or bottom
					// (cointercept2) edge.
					var b1 = point1.y < slice.yMin;
					var b2 = point1.y > slice.yMax;
					var b3 = point2.y < slice.yMin;
					var b4 = point2.y > slice.yMax;
					var lineUp = point1.y > point2.y;

					if (!((b1 && b3 != false) || ((b2 && b4 != false))))
					{
						var entering = b1 || b2;
						var exiting = b3 || b4;
						if (entering || exiting)
						{
							Vector2 cointercept1;
							Vector2 cointercept2;
							if (point1.x != point2.x)
							{
								// Line y = m x + c solved for x at each band edge; vertical
								// segments keep their own x.
								var m = (point2.y - point1.y) / (point2.x - point1.x);
								var c = -m * point1.x + point1.y;
								cointercept1 = new Vector3((slice.yMax - c)/m, slice.yMax);
								cointercept2 =  (Vector2)new Vector3((slice.yMin - c)/m, slice.yMin);
							}
							else
							{
								cointercept1 =  (Vector2)new Vector3(point1.x, slice.yMax);
								cointercept2 =  (Vector2)new Vector3(point1.x, slice.yMin);
							}
							if (entering)
							{
								if (exiting)
								{
									// When the segment crosses the whole band, the end that was
									// higher becomes the top-edge point.
									if (lineUp)
									{
										point1 = cointercept1;
										point2 = cointercept2;
									}
									else
									{
										point1 = cointercept2;
										point2 = cointercept1;
									}
								}
								else
								{
									point1 = b1 == false ? cointercept1 : cointercept2;
								}
							}
							else if (exiting)
							{
								point2 =  b3 == false ? cointercept1 : cointercept2;
							}
						}

						if (point1.x < slice.xMin)
						{
							slice.xMin = point1.x;
						}
						if (point1.x > slice.xMax)
						{
							slice.xMax = point1.x;
						}
						if (point2.x < slice.xMin)
						{
							slice.xMin = point2.x;
						}
						if (point2.x > slice.xMax)
						{
							slice.xMax = point2.x;
						}
					}
				}
			}
			headSlices.Add(slice);
			// area is the band's width. A band narrower than the one before marks the previous
			// band as a local peak, and largestIndex keeps the widest such peak.
			var area = slice.xMax - slice.xMin;
			if (i > 0 && area < lastArea)
			{
				if (largestIndex == null || (largestIndex != null && lastArea > headSlices[largestIndex.Value].width))
				{
					largestIndex = i - 1;
				}
			}

			if (largestIndex != null)
			{
				// With a peak 8 wide, a band under 4 wide ends the head at this band's top edge,
				// and the head spans the union of all bands above it.
				if (area < (headSlices[largestIndex.Value].width / 2))
				{
					head.yMin = headSlices[i].yMax;
					for (int j = 0; j < i; j++)
					{
						var headSlice = headSlices[j];
						if (headSlice.xMin < head.xMin)
						{
							head.xMin = headSlice.xMin;
						}
						if (headSlice.xMax > head.xMax)
						{
							head.xMax = headSlice.xMax;
						}
					}
					break;
				}
			}

			lastArea = area;
		}

		// When the head spans over half the drawing's width, it is split into 30 columns and
		// narrowed from both sides.
		var oneWay = head.width / width > 0.5;

		if (oneWay)
		{
			var centerLine2 = head.xMin + head.width / 2;
			float iterations2 = 30;
			float lineWidth = head.width / iterations2;
			float lineHeight2 = 0;
			bool lineFound = false;
			List<Rect> headSlices2 = new List<Rect>();
			for (int i = 0; i < iterations2; i++)
			{
				lineHeight2 = 0;
				// Columns more than 5 away from index 15 cover the head only from mid-height to
				// its top, so strokes in their lower half do not count.
				if (System.Math.Abs(i - iterations2 / 2) > iterations2 / 6)
				{
					// Only lower part of not the middle
					lineHeight2 = head.height / 2;
				}

				Rect slice = new Rect();
				slice.xMin = head.xMin + i * lineWidth;
				slice.xMax = head.xMin + (i + 1) * lineWidth;
				slice.yMin = head.yMin + lineHeight2;
				slice.yMax = head.yMax;

				headSlices2.Add(slice);
			}

			foreach (var slice in headSlices2)
			{
				foreach (var line in lines)
				{
					for (int j = 0; j < line.abstractPoints.Count - 1; j++)
					{
						var point = line.abstractPoints[j];
						var point2 = line.abstractPoints[j+1];
						// Forward
						var direction = point + (point2 - point);
						lineFound = DrawingUtilities.RectangleOverlapLineSegment(slice, point, direction);
						
						if (lineFound)
						{
							break;
						}
					}
					if (lineFound)
					{
						break;
					}
				}

				// An empty column left of the head's center moves xMin past it; the first empty
				// column on the right sets xMax and ends the scan.
				if (!lineFound)
				{
					if (slice.center.x < centerLine2)
					{
						head.xMin = slice.xMax;
					}
					else 
					{
						head.xMax = slice.xMin;
						break;
					}

				}
			}
		}

		float offsetX = .1f;

		// Padding uses the width after xMin has moved: a width of 10 becomes 11 after the first
		// step, so xMax grows by 1.1.
		head.xMin = head.xMin - head.width * offsetX;
		head.xMax = head.xMax + head.width * offsetX;

		head.yMin = head.yMin - head.height * offsetX;
		head.yMax = head.yMax + head.height * offsetX;

	}

	/// <summary>
	/// Picks each hand as the point nearest a probe point on its side, searching only the side
	/// wedges between two diagonals of the bounding box and skipping a thin center strip. Points
	/// inside the head become fallbacks unless the head fills most of the drawing. A hand may then
	/// move to an endpoint of its stroke that is farther from the center and outside the head.
	/// </summary>
	public void FindHands()
	{
		float lowestHeadLine;

		// checkHead means the head covers over 85% of the width and 75% of the height; then head
		// points count as hands. A head that is wide but not tall puts the head line three
		// quarters of the head down, otherwise one quarter.
		bool checkHead = head.width > width * 0.85f && head.height > height * 0.75f;
		if (head.width > width * 0.85f && checkHead == false)
		{
			lowestHeadLine = yMax - head.height * 0.75f;
		}
		else
		{
			lowestHeadLine = yMax - head.height * 0.25f;
		}

		float lowestBodyLine = yMax - height * 0.95f;
		float centerLine = xMin + width * 0.5f;

		// The first diagonal runs from (xMin, lowestHeadLine) to (xMax, lowestBodyLine), the
		// second from (xMin, lowestBodyLine) to (xMax, lowestHeadLine). Between them lie a left
		// wedge (below the first, above the second) and a right wedge, meeting at the center x.
		float m = (lowestHeadLine - lowestBodyLine) / (xMin - xMax);
		float m2 = (lowestHeadLine - lowestBodyLine) / (xMax - xMin);
		float c = lowestHeadLine - (m) * xMin;
		float c2 = lowestBodyLine - (m2) * xMin;

		Vector2 checkPointHand;
		Vector2 checkPointHand2;

		// Probe points sit width/16 inside each side, a third of the way down from the head line
		// for a short head, halfway for a tall one.
		float checkPointHandOffset = width / 16;

		if (head.height < height / 2)
		{
			checkPointHand = new Vector2(xMax - checkPointHandOffset, lowestHeadLine - (lowestHeadLine - lowestBodyLine) / 3);
			checkPointHand2 = new Vector2(xMin + checkPointHandOffset, lowestHeadLine - (lowestHeadLine - lowestBodyLine) / 3);
		}
		else
		{
			checkPointHand = new Vector2(xMax - checkPointHandOffset, lowestHeadLine - (lowestHeadLine - lowestBodyLine) / 2);
			checkPointHand2 = new Vector2(xMin + checkPointHandOffset, lowestHeadLine - (lowestHeadLine - lowestBodyLine) / 2);
		}


		var startValue = (float)width * height;
		float distance, distance2;
		distance2 = startValue;
		distance = startValue;

		float highestOffset = yMax - height * .8f;
		// Points within width/14 of the center line are ignored; highestOffset limits the fallback
		// points to the top 80% of the height.
		float centerWidth = 0.5f / 7f;
		float centerMin = centerLine - width * centerWidth;
		float centerMax = centerLine + width * centerWidth;

		
		Vector3? eyeParent = null;
		Vector3? eyeParent2 = null;
		// The fallback points start at the origin, so they move only for points left of, or right
		// of, x = 0 above highestOffset; the left one takes the smallest x and the right one the
		// largest.
		Vector3? highestElbow = new Vector3();
		Vector3? highestElbow2 = new Vector3();

		Line highestElbowLine = null;
		Line highestElbowLine2 = null;

		foreach (var line in lines)
		{
			foreach (var point in line.abstractPoints)
			{
				if (leftFoot.HasValue 
					&& point == leftFoot && rightFoot.HasValue 
					&& point == rightFoot)
				{
					continue;
				}
				// Highest
				if (point.x < highestElbow.Value.x && point.y > highestOffset)
				{
					highestElbow = point;
				}
				if (point.x > highestElbow2.Value.x && point.y > highestOffset)
				{
					highestElbow2 = point;
				}
				if ((point.x < centerMin || point.x > centerMax) )
				{
					if (point.x * m + c > point.y && point.x * m2 + c2 < point.y)
					{
						distance = Vector2.Distance(point, checkPointHand2);
						// Left and right keep separate best distances (distance2 and startValue),
						// both starting at width * height so the first candidate wins.
						if (distance < distance2)
					{
						if (head.Contains(point) && checkHead == false)
						{
							eyeParent2 = point;
						}
						else
						{
							leftHand = point;
							distance2 = distance;
							highestElbowLine2 = line;
						}
					}
					}
					if (point.y > point.x * m + c && point.y < point.x * m2 + c2)
					{
						distance = Vector2.Distance(point, checkPointHand);
						if (distance < startValue)
					{
						if (head.Contains(point) && checkHead == false)
						{
							eyeParent = point;
						}
						else
						{
							rightHand = point;
							startValue = distance;
							highestElbowLine = line;
						}
					}
					}
				}
			}
		}
		
		// Fallbacks apply only while a hand is still null: a head point first, then the extreme
		// point; a value left from an earlier call is kept.
		if (leftHand == null)
		{
			if (eyeParent2 != null)
			{
				leftHand = eyeParent2.Value;
			}
			else
			{
				leftHand = highestElbow.Value;
			}
		}
		if (rightHand == null)
		{
			if (eyeParent != null)
			{
				rightHand = eyeParent.Value;
			}
			else
			{
				rightHand = highestElbow2.Value;
			}
		}
		// Both ends of the chosen stroke are checked; an end replaces the hand if it lies left of
		// center, farther from it than the current hand, and outside the head. The distance is
		// updated so the second end must beat the first.
		if (highestElbowLine2 != null && leftHand.HasValue)
		{
			var centerToLeft = Vector2.SqrMagnitude(center - leftHand.Value); 
			var higherPosition = highestElbowLine2.abstractPoints[0];
			if (higherPosition.x < center.x && 
				Vector2.SqrMagnitude(center - higherPosition) > centerToLeft &&
				!head.Contains(higherPosition))
			{
				leftHand = higherPosition;
				centerToLeft = Vector2.SqrMagnitude(center - leftHand.Value); 
			}
			higherPosition = highestElbowLine2.abstractPoints[highestElbowLine2.abstractPoints.Count - 1];
			if (higherPosition.x < center.x && 
				Vector2.SqrMagnitude(center - higherPosition) > centerToLeft &&
				!head.Contains(higherPosition))
			{
				leftHand = higherPosition;
			}
		}
		if (highestElbowLine != null && rightHand.HasValue)
		{
			var centerToRight = Vector2.SqrMagnitude(center - rightHand.Value); 
			var higherPosition = highestElbowLine.abstractPoints[0];

			if (higherPosition.x > center.x && 
				Vector2.SqrMagnitude(center - higherPosition) > centerToRight &&
				!head.Contains(higherPosition))
			{
				rightHand = higherPosition;
				centerToRight = Vector2.SqrMagnitude(center - rightHand.Value); 
			}
			higherPosition = highestElbowLine.abstractPoints[highestElbowLine.abstractPoints.Count - 1];
			if (higherPosition.x > center.x && 
				Vector2.SqrMagnitude(center - higherPosition) > centerToRight &&
				!head.Contains(higherPosition))
			{
				rightHand = higherPosition;
			}
		}
	}
	
	/// <summary>
	/// Eyes come from strokes lying wholly in the upper two thirds of the head. The shortest stroke
	/// wholly left of a dividing line sets leftEye, then the shortest wholly right of leftEye's x
	/// sets rightEye, each at its bounds' center. A missing eye is mirrored across x = 0 from the
	/// other, or both get a default spot.
	/// </summary>
	public void FindEyes()
	{
		List<Line> eyeLines = new List<Line>();

		foreach (var line in lines)
		{
			bool eyeLine = true;

			foreach (Vector3 point in line.abstractPoints)
			{
				bool headCheck;

				headCheck = head.Contains(point);
				if (headCheck == false || point.y < head.yMin + head.height / 3)
				{
					eyeLine = false;
					break;
				}
			}
			if (eyeLine)
			{
				eyeLines.Add(line);
			}
		}

		Line leftEyeLine = null;
		Line rightEyeLine = null;
		bool foundLeft = false;
		bool foundRight = false;

		float newZ = - zSpacing * (_zIndex+1);

		// The dividing line is a sixteenth of the head width right of its center: for a head 16
		// wide centered at 0 it is at x = 1.
		var middle = head.center.x + head.width * .0625f;

		foreach (var eyeLine in eyeLines)
		{
			if (eyeLine.abstractPoints[0].x < middle)
			{
				if (rightEyeLine == null || eyeLine.length < rightEyeLine.length)
				{
					var crossesOver = false;
					foreach (var point in eyeLine.abstractPoints)
					{
						crossesOver = point.x > middle;
						if (crossesOver)
						{
							break;
						}
					}

					if (crossesOver == false)
					{
						rightEyeLine = eyeLine;
						foundRight = true;
					}
				}
			}
		}

		if (foundRight)
		{
			leftEye = rightEyeLine.abstractBounds2d.center;
			leftEye = new Vector3(leftEye.Value.x, leftEye.Value.y, newZ);
		}
		// If no left-side stroke was found, leftEye may be null or hold an older value; when null,
		// the right-side search divides a sixteenth of the width left of center.
		middle = leftEye == null ? head.center.x - head.width * .0625f : leftEye.Value.x;
		foreach (var eyeLine in eyeLines)
		{
			if (eyeLine.abstractPoints[0].x > middle)
			{
				if (leftEyeLine == null || eyeLine.length < leftEyeLine.length)
				{
					var crossesOver = false;
					foreach (var point in eyeLine.abstractPoints)
					{
						crossesOver = point.x < middle;
						if (crossesOver)
						{
							break;
						}
					}

					if (crossesOver == false)
					{
						leftEyeLine = eyeLine;
						foundLeft = true;
					}
				}
			}
		}
		
		if (foundLeft)
		{
			rightEye = leftEyeLine.abstractBounds2d.center;
			rightEye = new Vector3(rightEye.Value.x, rightEye.Value.y, newZ);
		}
		if (foundLeft == false)
		{
			if (foundRight)
			{
				rightEye = new Vector3(-leftEye.Value.x, leftEye.Value.y, leftEye.Value.z);
			}
			else
			{
				// Default eyes sit a sixth of the head width either side of its center,
				// head.height / 2.5 below the drawing's top.
				float offset = head.width / 6;
				float yOffset = yMax - head.height / 2.5f;
				rightEye = new Vector3(head.center.x + offset, yOffset, newZ);
			}

		}
		if (foundRight == false)
		{
			if (foundLeft)
			{
				leftEye = new Vector3(-rightEye.Value.x, rightEye.Value.y, rightEye.Value.z);
			}
			else
			{
				float offset = head.width / 6;
				float yOffset = yMax - head.height / 2.5f;
				leftEye = new Vector3(head.center.x - offset, yOffset, newZ);
			}

		}
	}

	/// <summary>
	/// Passes the damage source to SetDeath on the active representation and returns its result;
	/// with individual lines it returns the last line's value, or 1 when there are none.
	/// </summary>
	public float Kill(DamageSource damageSource)
	{
		if (useImage && _imageMesh != null)
		{
			return _imageMesh.SetDeath(damageSource);
		}
		else if (useCombinedMesh)
		{
			return combinedMesh.SetDeath(damageSource);
		}
		else
		{
			float lowest = 1;

			foreach (var line in lines)
			{
				lowest = line.SetDeath(damageSource);
			}

			return lowest;
		}
	}
}
