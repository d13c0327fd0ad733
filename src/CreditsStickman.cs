/*
 * Sets up one stickman figure in a credits scene. Player and friend figures are built from the
 * drawing selected in the save data, while the others are spawned from the NPC prefabs held by the
 * credits controller. Both paths end with a StickmanDrawing whose animator gets the controller's
 * shared animator controller and plays the action clip, while this object's own Animator plays the
 * movement clip. An optional override material replaces the drawing and rescales it to its
 * texture's aspect ratio.
 */
using System.Collections;
using UnityEngine;

public class CreditsStickman : MonoBehaviour
{
    public StickmanType stickmanType;

    public Material overrideMaterial;

    public GameObject landmark;

    private StickmanDrawing _stickmanDrawing;
    private NPC _npc;

    public string movementClipName = "default";
    public string actionClipName = "default";

    private Animator _movement;
    private Animator _stickman;

    private void Start()
    {
        if (landmark)
        {
            Destroy(landmark);
        }

        if (stickmanType == StickmanType.Player || stickmanType == StickmanType.Friend)
        {
            // The friend figure is removed when the save says the friend was not saved; return
            // stops the rest of setup on the destroyed object.
            if (!CreditsController.instance.friendIsAlive && stickmanType == StickmanType.Friend)
            {
                Destroy(gameObject);
                return;
            }

            DrawingData data;
            DrawingType type = stickmanType == StickmanType.Player ? DrawingType.Player : DrawingType.Friend;

            if (SaveGameManager.instance.GetSelectedData(out data, type))
            {
                // The drawing is created on a fresh child object that shares this object's layer,
                // so the scene camera that renders this layer also renders it.
                _stickmanDrawing = new GameObject().AddComponent<StickmanDrawing>();

                _stickmanDrawing.transform.parent = transform;
                _stickmanDrawing.gameObject.layer = gameObject.layer;
                _stickmanDrawing.transform.localPosition = Vector3.zero;
                _stickmanDrawing.transform.localScale = Vector3.one;
                _stickmanDrawing.name = _stickmanDrawing.ToString();

                _stickmanDrawing.LoadDrawing(data, false);
            }
        }
        else
        {
            switch (stickmanType)
            {
                case StickmanType.Scientist: _npc = Instantiate(CreditsController.instance.scientistPrefab).gameObject.GetComponent<NPC>(); break;
                case StickmanType.Miner: _npc = Instantiate(CreditsController.instance.minerPrefab).gameObject.GetComponent<NPC>(); break;
                case StickmanType.Chef: _npc = Instantiate(CreditsController.instance.chefPrefab).gameObject.GetComponent<NPC>(); break;
                case StickmanType.Fisherman: _npc = Instantiate(CreditsController.instance.fishermanPrefab).gameObject.GetComponent<NPC>(); break;
                // Any type not listed, farmer included, falls back to the farmer prefab.
                default: _npc = Instantiate(CreditsController.instance.farmerPrefab).gameObject.GetComponent<NPC>(); break;
            }

            _npc.transform.parent = transform;
            // Called directly so the NPC builds its stickman before it is read on the next lines.
            _npc.Start();
            _npc.transform.localPosition = Vector3.zero;
            _npc.transform.localScale = Vector3.one;

            _stickmanDrawing = _npc.stickman;
            _stickmanDrawing.transform.localPosition = Vector3.zero;
        }

        _movement = GetComponent<Animator>();
        _movement.Play(movementClipName);

        // Called directly so the distortion animator exists before it is read.
        _stickmanDrawing.Start();

        _stickman = _stickmanDrawing.distortion.animator;
        _stickman.runtimeAnimatorController = CreditsController.instance.controller;
        _stickman.Play(actionClipName);

        if (overrideMaterial)
        {
            _stickmanDrawing.LoadImage(overrideMaterial, false);

            // Example: a 512 by 1024 texture gives 0.5, so the scale is 0.5, 1, 1, then 0.41,
            // 0.82, 0.82 after the shrink; 1024 by 512 gives 2 and a scale of 0.82, 0.41, 0.82.
            float ratio = (float)overrideMaterial.mainTexture.width / overrideMaterial.mainTexture.height;

            if (ratio < 1.0f)
            {
                _stickmanDrawing.transform.localScale = new Vector3(ratio * 1.0f, 1.0f, 1.0f);
            }
            else
            {
                _stickmanDrawing.transform.localScale = new Vector3(1.0f, 1.0f / ratio, 1.0f);
            }

            _stickmanDrawing.transform.localScale *= 0.82f;
        }
    }

    public void ChangeMood(StickmanVariant mood)
    {
        // Mood changes apply only to NPC figures still showing their own drawing.
        if (!overrideMaterial && _npc)
        {
            _npc.SetStickman(mood, true);
        }
    }

    public void OnEnable()
    {
        // Runs each time the scene is shown again, so both clips restart from the beginning.
        StartCoroutine(WaitStartAnimation());
    }

    private IEnumerator WaitStartAnimation()
    {
        yield return new WaitForEndOfFrame(); //because the animations are initialized on the first frame
        yield return new WaitForEndOfFrame();

        // On the first enable Start may not have run yet, so both animators can still be null.
        if (_movement && _stickman)
        {
            _movement.Play(movementClipName);
            _stickman.Play(actionClipName);
        }
    }

}
