/*
 * A wire drawn in the world that links Wireable objects and other wires. On Complete it measures
 * its bounds, sphere-casts along each segment to collect inputs, outputs and converters,
 * intersects its lines with other completed powered wires, and classifies itself in wireState.
 * Update then settles the state over later frames: a first pass can take power from connected
 * wires and feed converter inputs, and recheck frames wait on converters. Finally a Stable wire
 * colors itself and powers what it touches once, while any other state destroys it, with sparks if
 * Crossed. Completion and removal are published as messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class WireDrawing : WorldDrawing {

	public WireDrawing(){}

	/// <summary>
	/// Stays None until the first connected wire, output or powered converter supplies a type. Any
	/// later source with a different type marks the wire Crossed.
	/// </summary>
	public PowerType powerType;

    /// <summary>
    /// wires that doodle add a wire to will push their wire to their 
    /// wire list. complete this wire to determine what to do when
    /// the wire is connected to devices
    /// </summary>
    /// <value>The connected wires.</value>
	public List<WireDrawing> connectedWires;                 

    /// <summary>
    /// on draw, find the wirables we're connecting to
    /// </summary>
	public List<Wireable> connectedInputs;
	public List<Wireable> connectedOutputs;
    public List<Wireable> connectedConverters;

    public List<Vector3> intersections;

    /// <summary>
    /// Set by DestroyWire so that Update's final branch, which chooses between destroying and
    /// activating, runs its destroy path only once.
    /// </summary>
    public bool destroying;

    public bool powerActivated;

    /// <summary>
    /// Set by TestWirables unless the wire is Crossed, and consumed by the next Update to retry
    /// taking power from connected wires.
    /// </summary>
    public bool firstPass = false;

    public bool needConverterRecheck;
    /// <summary>
    /// Counts recheck frames; Update stops requesting more once this reaches one more than the
    /// number of connected converters.
    /// </summary>
    public int converterRechecks;

    /// <summary>
    /// Used for determining things like wires that might be mispositioned
    /// and are not connected to other wires or powerable objects
    /// </summary>
    public WireState wireState;

    public Bounds bounds;
    /// <summary>
    /// Set when a segment crosses a no-draw collider not named ConverterNoDraw. TestWirables then
    /// leaves the NoPower state untouched.
    /// </summary>
    private bool _noDrawCrossed;

    public override void Awake(){
        base.Awake();
		drawingType = DrawingType.Wire;
		_lineColor = Color.gray;
		thickness = 0.5f;
		_layerMask = LayerMaskConstants.Wireable | LayerMaskConstants.Terrain | LayerMaskConstants.NoDraw;
        splitMode = DrawingSplitMode.ByIntersection;

		connectedWires = new List<WireDrawing>();
		connectedOutputs = new List<Wireable>();
		connectedInputs = new List<Wireable>();
        connectedConverters = new List<Wireable>();
        intersections = new List<Vector3>();

        zSpacing = 0;
        _lineMeshType = LineMeshType.XYZ;
	}

	public override Drawing NewDrawingOfThisType(){
		GameObject wire = new GameObject();
		WireDrawing wireDrawing = wire.AddComponent<WireDrawing>();
		wire.name = "wire";
		return wireDrawing;
	}

    public override void Complete(){
        base.Complete();

        // An empty wire skips classification but still announces completion. Order matters here:
        // intersections is reset before FindConnections appends to it, and TestWirables reads the
        // lists that FindConnections fills.
        if(lines.Count > 0){
            wireState = WireState.Stable;
            intersections = DrawingUtilities.FindIntersectionPoints2D(lines, true);
            FindBounds();
            FindConnections();
            TestWirables();
        }

        Messenger.instance.Publish("wire", new Message(this, "complete"));
    }
    public void FindBounds(){
        float xMin;
        float xMax;
        float yMin;
        float yMax;
        float zMin;
        float zMax;

        // Seeded from the first point so the else-if tests stay valid; points are taken in the
        // drawing's local space. Example: points spanning (0,0,0) to (4,2,0) give size (4,2,0) and
        // center (2,1,0).
        xMin = xMax = lines[0].abstractPoints[0].x;
        yMin = yMax = lines[0].abstractPoints[0].y;
        zMax = zMin = lines[0].abstractPoints[0].z;

        for(int l = 0; l < lines.Count; l++){
            Line line = lines[l];

            for(int i = 0; i < line.abstractPoints.Count; i++){
                Vector3 p = line.abstractPoints[i];

                if(p.x < xMin) 
                    xMin = p.x;
                else if(p.x > xMax)
                    xMax = p.x;

                if(p.y < yMin) 
                    yMin = p.y;
                else if(p.y > yMax)
                    yMax = p.y;

                if(p.z < zMin)
                    zMin = p.z;
                else if(p.z > zMax)
                    zMax = p.z;

            }
        }

        Vector3 size = new Vector3(xMax - xMin, yMax - yMin, zMax - zMin);
        Vector3 center = new Vector3(xMin, yMin, zMin) + size/2;

        bounds = new Bounds(center, size);
    }

    public void FindConnections(){
        Vector3 point1 = Vector3.zero;
        Vector3 point2 = Vector3.zero;

        RaycastHit hit = new RaycastHit();

        WireDrawing[] allWires = DrawingManager.instance.wires.GetComponentsInChildren<WireDrawing>();

        float radius = 0.1f;
        float castDistance = 0;

		foreach(Line line in lines){
			// loop through the wire lines
			for (int i = 0; i < line.abstractPoints.Count-1; i++) {
                point1 = transform.TransformPoint(line.abstractPoints[i]);
                point2 = transform.TransformPoint(line.abstractPoints[i+1]);
				
				// cast a ray along each line s
                castDistance = Vector3.Distance(point1, point2);
                Vector3 dir = (point2-point1).normalized;

                // The sweep starts half the radius behind point1 and runs a full radius past the
                // segment length. A 1-unit segment is therefore swept over 1.1 units, reaching
                // 0.05 past each end.
                castDistance += radius;
                point1 += -dir * radius/2;

                // SphereCast does not report colliders already overlapping its start, so the start
                // sphere is checked separately. Only the first overlap is used, and if it is a
                // no-draw collider this segment finds nothing.
                Collider[] startOverlaps = Physics.OverlapSphere(point1, 0.5f, LayerMaskConstants.Wireable | LayerMaskConstants.NoDraw);

                if(startOverlaps.Length > 0 || Physics.SphereCast(point1, 0.5f,  dir, out hit,
                                  castDistance, LayerMaskConstants.Wireable | LayerMaskConstants.NoDraw)){
                    Wireable wirable = null;
                    Vector3 hitPoint = Vector3.zero;
                    if(startOverlaps.Length > 0 ){
                        if(startOverlaps[0].gameObject.layer != LayerConstants.NoDraw){
                            wirable = startOverlaps[0].GetComponentInChildren<Wireable>();
                            hitPoint = point1;
                        }
                    }else if(hit.collider.gameObject.layer == LayerConstants.NoDraw){
                        if(hit.collider.gameObject.name != "ConverterNoDraw"){
                            _noDrawCrossed = true;
                            wireState = WireState.NoPower;
                            return;
                        }else
                            continue;
                    }else{
                        wirable = hit.collider.gameObject.GetComponentInChildren<Wireable>();
                        hitPoint = hit.point;
                    }

                    if(wirable && wirable.enabled){ // hit an enabled wirable

                        intersections.Add(hitPoint);

                        // Wireables without a power type are ignored. Each one goes into exactly
                        // one list, checked in the order converter, input, output. The Contains
                        // checks stop this wire from adding it, or adding itself to it, twice.
                        if(wirable.powerType != PowerType.None){
                            if(wirable.converter){
                                if(!connectedConverters.Contains(wirable)){
                                    connectedConverters.Add(wirable);
                                    wirable.connectedWires.Add(this);
                                }
                            }else if(wirable.input ){
                                if(!connectedInputs.Contains(wirable)){
                                    connectedInputs.Add(wirable);
                                    wirable.connectedWires.Add(this);
                                }
                            }else{
                                if(!connectedOutputs.Contains(wirable)){
                                    connectedOutputs.Add(wirable);
                                    wirable.connectedWires.Add(this);
                                }
                            }
                        }
                    }
                }
			}

            // Runs once per line of this wire, so another wire crossed by several of these lines
            // is added to connectedWires once for each. Only completed wires with a power type
            // take part, and the link is made in both directions.
            foreach(WireDrawing w in allWires){
                if(w == this)
                    continue;

                if(w.completed && w.powerType != PowerType.None){
                    List<Vector3> intersections = null;
                    bool foundOne = false;

                    foreach(Line l in w.lines){
                        intersections = DrawingUtilities.FindIntersectionPoints2D(line, l, true);

                        if(intersections != null && intersections.Count > 0){
                            foundOne = true;
                            this.intersections.AddRange(intersections);
                            
                        }
                    }

                    if(foundOne){
                        connectedWires.Add(w);

                        if(!w.connectedWires.Contains(this))
                            w.connectedWires.Add(this);
                    }
                }
            }
		}

        // determine power type of connected wires
        foreach(WireDrawing wd in connectedWires){
            if(powerType == PowerType.None)
                powerType = wd.powerType;
            else if(wd.powerType != powerType){
                wireState = WireState.Crossed;
            }
        }
    }

	public void TestWirables(){
        if(_noDrawCrossed)
            return;


        if(wireState != WireState.Crossed){
            // With no connected wires and no inputs, the wire becomes NoInputs unless converters
            // are present. If converters are present, it becomes NoInputs only when there is
            // exactly one converter and no outputs.
            if(connectedWires.Count == 0){
                if(connectedInputs.Count < 1){
                    if(connectedConverters.Count > 0){
                        if(connectedOutputs.Count < 1 && connectedConverters.Count == 1){
                            wireState = WireState.NoInputs;
    			        }
                    }else{
                        wireState = WireState.NoInputs;
                    }
                }
            }

    		// this might be an unusual situation for a short moment
    		// depends on execution order, so better test again in drawing.update
    		foreach(Wireable wire in connectedOutputs){
    			if(powerType == PowerType.None)
    				powerType = wire.powerType;
    			else if(powerType != wire.powerType){  // other than the first power source, which defines the current power type...
                    wireState = WireState.Crossed;
    			}
    		}

            foreach(Wireable wire in connectedConverters){
                // Only converter output sides that already carry power can define the type, the
                // same way outputs do above.
                if(!wire.input && wire.powerType != PowerType.None){
                    if(powerType == PowerType.None)
                        powerType = wire.powerType;
                    else if(powerType != wire.powerType){  // other than the first power source, which defines the current power type...
                        wireState = WireState.Crossed;
                    }
                }
            }

            // A Stable wire that found no power type drops to NoPower, which gives Update's first
            // pass a chance to take a type from connected wires.
            if(powerType == PowerType.None && wireState == WireState.Stable)
                wireState = WireState.NoPower;

			if(wireState == WireState.Stable){
                foreach(Wireable wire in connectedInputs){
    				if(powerType != wire.powerType)
                        wireState = WireState.Crossed;
    			}
                foreach(Wireable wire in connectedConverters){
                    if(powerType != wire.powerType)
                        wireState = WireState.Crossed;
                }
            }
		}

        // A Crossed wire skips the first-pass retry and goes straight to Update's final branch,
        // which destroys it.
        if(wireState == WireState.Crossed)
            firstPass = false;
        else
            firstPass = true;
	}

	public override void Update(){
        base.Update();

		// Runs once, on the first Update after TestWirables. A NoPower wire touching inputs or
		// converters adopts the first powered connected wire's type and becomes Stable, and a
		// later mismatch marks it Crossed.
		if(firstPass){
            firstPass = false;

            if(wireState == WireState.NoPower){
                    if(connectedInputs.Count > 0 || connectedConverters.Count > 0){
                        foreach(WireDrawing wire in connectedWires){
                            if(powerType == PowerType.None){
                                if(wire.powerType != PowerType.None){
                                    powerType = wire.powerType;
                                    wireState = WireState.Stable;
                                }
                            }else if(wire.powerType != powerType){
                                wireState = WireState.Crossed;
                            }
                        }
                    }
            }

            // now we know the powerType, send power to converter inputs
            if(wireState == WireState.Stable){
                foreach(Wireable converter in connectedConverters){
                    if(converter.input){
                        if(converter.powerType != powerType){
                            wireState = WireState.Crossed;
                        }else{
                            converter.Input(powerType);
                        }
                    }
                }
            }
		}else if(needConverterRecheck){

            // On a recheck frame, a powered converter output can supply the type, which moves the
            // wire to NoInputs. Only if the wire is still NoPower are converter inputs and inputs
            // matched against the type: each match sets Stable, and the first mismatch sets
            // Crossed and ends that loop.
            converterRechecks++;

            needConverterRecheck = false;
            if(wireState == WireState.NoPower){
                foreach(Wireable wire in connectedConverters){
                    if(!wire.input){
                        if(powerType == PowerType.None){
                            if(wire.powerType != PowerType.None){
                                wireState = WireState.NoInputs;
                                powerType = wire.powerType;
                            }
                        }else if(wire.powerType != powerType){
                            wireState = WireState.Crossed;
                            break;
                        }
                    }
                }
            }

            if(wireState == WireState.NoPower){
                foreach(Wireable converter in connectedConverters){
                    if(converter.input){
                        if(converter.powerType == powerType){
                            wireState = WireState.Stable;
                        }

                        if(converter.powerType != powerType){
                            wireState=WireState.Crossed;
                            break;
                        }
                    }
                }

                foreach(Wireable wirable in connectedInputs){
                    if(wirable.powerType == powerType){
                        wireState = WireState.Stable;
                    }

                    if(wirable.powerType != powerType){
                        wireState=WireState.Crossed;
                        break;
                    }
                }
            }
        }else if(!destroying){
			// The final decision, repeated each frame until destroying is set. A NoPower wire with
			// converters first asks for recheck frames, at most converters + 1 of them (3 for two
			// converters). It returns while a recheck is pending, so the verdict waits until the
			// rechecks are used up or a mismatch is found.
			if(wireState == WireState.NoPower && connectedConverters.Count > 0){

                if(converterRechecks < connectedConverters.Count+1){
                    needConverterRecheck = true;
                }

                foreach(Wireable wire in connectedConverters){

                    if(!wire.input){
                        if(powerType == PowerType.None){
                            if(wire.powerType != PowerType.None){
                                wireState = WireState.NoInputs;
                                powerType = wire.powerType;
                            }
                        }else if(wire.powerType != powerType){
                            needConverterRecheck = false;
                            wireState = WireState.Crossed;
                            break;
                        }
                    }
                }

                if(needConverterRecheck)
                    return;
            }
			
			// Any state but Stable destroys the wire. A Stable wire activates once, guarded by
			// powerActivated, and takes a material colored by its power type.
			if(wireState != WireState.Stable){
				DestroyWire(); // time to die wire
			}else if(!powerActivated){
				powerActivated = true;

				materialOverride = new Material(Resources.Load<Shader>("Shaders/BlackLine")); // force material on the area
				materialOverride.color = Constants.GetColorFromPowerType(powerType);

				// Power goes out in a fixed order: inputs, then input-side converters, then
				// outputs, and finally Output on every converter that has a power type.
				for(int i = 0; i < connectedInputs.Count; i++){
					connectedInputs[i].Input(powerType);
				}

                for(int i = 0; i < connectedConverters.Count; i++){
					if(connectedConverters[i].input)
                        connectedConverters[i].Input(powerType);
				}

                for(int i = 0; i < connectedOutputs.Count; i++){
					connectedOutputs[i].Input(powerType);
				}

                for(int i = 0; i < connectedConverters.Count; i++){
                    if(connectedConverters[i].powerType != PowerType.None){
                        connectedConverters[i].Output();
                    }
                }
			}
		}
	}

	public void DestroyWire(){
        // Only a Crossed wire spreads its state to connected wires and shows sparks, at up to six
        // intersection points (i runs from 0 to 5).
        if(wireState == WireState.Crossed){
			materialOverride = null;

			foreach(WireDrawing wire in connectedWires){
				wire.wireState = WireState.Crossed;
			}
            int i = 0;

            foreach(Vector3 intersection in intersections){
                if(i > 5)
                    continue;

                MakeSparks(intersection);
                i++;
            }
		}

		foreach(Wireable wire in connectedOutputs){
            // Every attached wireable is told whether the wire died crossed. The lines then die,
            // and destroying stops further Update decisions.
            wire.Test(wireState == WireState.Crossed, false);
		}
        foreach(Wireable wire in connectedInputs){
            wire.Test(wireState == WireState.Crossed, false);
        }
        foreach(Wireable wire in connectedConverters){
            wire.Test(wireState == WireState.Crossed, false);
        }
        foreach(Line line in lines){
            line.Die(LineDeaths.Jaggy, EpicColors.Brown);
        }

        destroying = true;
	}


    public void MakeSparks(Vector3 point){
        if(DrawingManager.instance && DrawingManager.instance.wireSparksObject){ 
            GameObject go = GameObject.Instantiate(DrawingManager.instance.wireSparksObject) as GameObject;
            
            go.transform.parent = transform;
            go.transform.position = point;
        }
    }

	public override bool GetNewPoint(){
		RaycastHit hit;

        if(Physics.Raycast(mainCamera.ScreenPointToRay( Input.mousePosition), out hit, 10000f, _layerMask)){
            // The hit's layer bit is compared with the NoDraw mask, so a point on a no-draw
            // surface, or within 0.5 of ink, is rejected. With no hit, the point falls back to the
            // camera's screen-to-world position.
            if(1 << hit.collider.gameObject.layer == LayerMaskConstants.NoDraw){
                return false;
            }

            if(Liquids.instance && Liquids.instance.IsInk(hit.point, 0.5f)){
                return false;
            }
			_inputPoint = hit.point;
        }else{
            _inputPoint = mainCamera.ScreenToWorldPoint( Input.mousePosition);
        }

		return true;
	}

    public override void Remove(){
        base.Remove();

        Messenger.instance.Publish("wire", new Message(this, "destroyed"));
    }

    /// <summary>
    /// Builds a single line from saved points: the first becomes a lone point, and each later one a
    /// segment from the point before it. It then completes the wire so connections are found, and
    /// it needs at least one point.
    /// </summary>
    public void LoadFromPointList(List<Vector3> points){
        CreateNewLine(false);
        _currentLine.AddSinglePoint(points[0]);
        for(int i = 1; i < points.Count; i ++){
            _currentLine.AddSegment(points[i -1], points[i]);
        }

        CompleteCurrentLine();
        Complete();
    }

}
