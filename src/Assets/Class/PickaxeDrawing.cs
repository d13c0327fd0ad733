/*
 * Pickaxe variant of the tool drawing: Awake tags it with the pickaxe types and sets a handle
 * origin, Start sets a brown line after base setup, and interacting plays a chop clip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PickaxeDrawing : ToolDrawing
{
    public PickaxeDrawing() : base() {

    }
    public override void Awake() {
        base.Awake();
        toolType = ToolType.Pickaxe;
        drawingType = DrawingType.Pickaxe;

        _handleOrigin = new Vector2(.5f, .2f);
    }

    override public void Start() {
        base.Start();
        _lineColor = EpicColors.Brown;
    }

    public override Drawing NewDrawingOfThisType() {
        GameObject newEmptyGameObject = new GameObject();
        PickaxeDrawing drawing = newEmptyGameObject.AddComponent<PickaxeDrawing>();
        drawing.gameObject.name = Localization.Get(drawingType.ToString());

        return drawing;
    }

    public override void PlayInteractAnimation() {
        base.PlayInteractAnimation();
        // Restarts the chopright state from time 0 on layer 0.
        distortion.animator.Play("chopright", 0, 0.0f);

    }
}
