/*
 * Base for drawings that a stickman holds as tools. When the drawing completes, Complete finds the
 * handle vertex, flags master tools by their exact name, gets power from the overridable SetPower,
 * and picks the color with the greatest total line length. SetHand later parents the drawing to a
 * hand, mirrors it for the left hand, and offsets it so the handle point sits on the hand.
 * PlayInteractAnimation pushes toolSpeed into the distortion animator that LoadDistortion created.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolDrawing : CanvasDrawing, ITool {

	public Hand hand = Hand.Right;

	public Transform toolPrefab;

    public bool carried;

    public Vector3 _handleOrigin;
    public Vector3 handlePoint;
    public float size;

    public StickmanDrawing stickmanDrawing;

    protected float _minSpeed = 0.33f;
    protected float _maxSpeed = 3f;
    protected float _minPower = 1f;
    protected float _maxPower = 8f;
    protected float _powerMod = 8f;
    
	public bool masterTool {get;set;}
	public ToolType toolType {get;set;}
	public EpicColor toolColor {get;set;}
	public float toolPower {get;set;}
    public virtual float toolSpeed{
        get{
            // The midpoint of the power range is divided by power: with the defaults, (8+1)/2 =
            // 4.5, so power 9 gives 0.5 and power 1 gives 4.5, which clamps to 3. Power 0 divides
            // to infinity, which also clamps to 3.
            float speedToPower = (_maxPower + _minPower)/2 / toolPower;
            speedToPower = Mathf.Clamp(speedToPower, _minSpeed, _maxSpeed);
            return speedToPower;
        }
    }


    public override void Awake(){
		base.Awake();
	}

    public override void LoadDistortion(){
        GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/ToolDistortion")) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;

        distortion = go.GetComponent<Distortion>();
    }

    public override void FindExtents(){
        base.FindExtents();
        size = (xMax - xMin) * (yMax - yMin);
    }

    public override void Complete(){
        base.Complete();

        FindHandle();
        // Master status depends only on the exact object name, and pickaxes accept either of two
        // names. It must be set before SetPower, which doubles master power.
        if(toolType == ToolType.Pickaxe)
            masterTool = this.name == "Master Axe" || this.name == "Master Pick";
        else
		    masterTool = this.name == ("Master " + toolType.ToString());
        toolPower = SetPower();

        float highestAmount = 0;

        Dictionary<EpicColor, float> colorAmounts = new Dictionary<EpicColor, float>();

        // Sums line length per color. Because the comparison is strict, the first color to reach a
        // tied total keeps it, and with no lines toolColor is left as it was.
        for(int i = 0; i < lines.Count; i++){
            EpicColor color = EpicColors.GetEnumFromColor(lines[i].originalColor);

            if(!colorAmounts.ContainsKey(color))
                colorAmounts.Add(color, 0);

            float length = colorAmounts[color] + lines[i].length;
            colorAmounts[color] = length;

            if(length > highestAmount){
                highestAmount = length;
                toolColor = color;
            }
        }
	}

    public void SetHand(Hand newHand, Transform handTransform){

        if(newHand != Hand.None)
            hand = newHand;

        carried = true;

        transform.parent = handTransform;  // parent ourselves to the hand

		switch (hand) {
		case Hand.Left:
			if(transform.localScale.x > 0)
                transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y , transform.localScale.z);
			break;
		case Hand.Right:
			if(transform.localScale.x < 0)
                transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y , transform.localScale.z);
			break;
		}

        transform.localRotation = Quaternion.identity;
        // Offsets the drawing so its handle vertex lands on the hand's origin. With a mirrored x
        // scale the vertex's x is already flipped, so only y and z are negated.
        if(transform.localScale.x < 0)
            transform.localPosition = new Vector3(handlePoint.x, -handlePoint.y, -handlePoint.z);
        else
            transform.localPosition = -handlePoint;
    }
   
    public void FindHandle(){
        // _handleOrigin is a fraction of the extents, so the sword's (0.5, 0.025) aims at the
        // horizontal center just above the bottom edge. The nearest mesh vertex becomes the
        // handle, which requires at least one line.
        Vector2 handleOrigin = new Vector2(xMin + width * _handleOrigin.x
                               , yMin + height * _handleOrigin.y); 

        handlePoint = lines[0].mesh.vertices[0];
        float distance = Vector2.Distance(handlePoint, handleOrigin);

        foreach(Line l in lines){
            Vector3[] vertices = l.mesh.vertices;

            foreach(Vector3 v in vertices){
                float thisDistance = Vector2.Distance(v, handleOrigin);

                if(thisDistance < distance){
                    distance = thisDistance;
                    handlePoint = v;
                }
            }
        }

        handlePoint.z += 0.5f;
    }

    protected virtual float SetPower(){
		float rawPower = Mathf.Clamp(size / _powerMod, _minPower, _maxPower);

        if(masterTool)
            rawPower *= 2;

        return rawPower;
	}

    public virtual void PlayInteractAnimation(){
        distortion.animator.speed = toolSpeed;
    }
}
