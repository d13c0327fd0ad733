/*
 * Turns a completed drawing into a sword whose power grows with its height plus half its width,
 * and whose swing speed falls as that power rises. Awake sets the ranges that SetPower and
 * toolSpeed clamp against. Reading toolSpeed also pushes the value into the distortion animator.
 */
using UnityEngine;

public class SwordDrawing : ToolDrawing {

	public SwordDrawing(){}

    public override float toolSpeed{
        get{
            // Speed drops by 1.25 per unit of power, starting from 5: power 2 gives 5 - 2.5 = 2.5,
            // while power 4, or a doubled master power, gives 0 or less and clamps to 1.
            float speedToPower = _maxSpeed / _maxPower;
            float deltaS = _maxSpeed - toolPower * speedToPower;
            deltaS = Mathf.Clamp(deltaS, _minSpeed, _maxSpeed);

            distortion.animator.speed = deltaS;
            return deltaS;
        }
    }

    public override void Awake(){
        base.Awake();
        toolType = ToolType.Sword;
        drawingType = DrawingType.Sword;
        _handleOrigin = new Vector2(0.5f, 0.025f);

        _minPower = 0.25f;
        _maxPower = 4f;
        _minSpeed = 1f;
        _maxSpeed = 5f;
    }
    public override void Start(){
        base.Start();
        _lineColor = EpicColors.Gray;
    }

    protected override float SetPower(){
		float calcHeight = yMax - yMin;
		float calcWidth = xMax - xMin;	// add width/2 to add bias towards up/down
		float rawPower = (calcHeight + calcWidth / 2) / 3.25f;
        float cappedPower = Mathf.Clamp(rawPower, _minPower, _maxPower);

        if(masterTool)
            cappedPower *= 2;

        return cappedPower;
	}

    public override Drawing NewDrawingOfThisType(){
		GameObject sword = new GameObject();
		SwordDrawing swd = sword.AddComponent<SwordDrawing>();
		sword.name = Localization.Get(drawingType.ToString());
		return swd;
	}
    public override void PlayInteractAnimation(){
        base.PlayInteractAnimation();

        distortion.animator.Play("attackright", 0, 0);
    }
}
