/*
 * Plain data containers with no methods, so any behaviour comes from the code that reads their
 * fields. Every class except WirePoint is marked System.Serializable, so Unity can store and edit
 * it as a nested field in the inspector. A CutsceneInstruction gathers timing, object lists, music
 * queues and one record per kind of action: stickman, animator, camera and messenger. The stickman
 * record in turn holds walk, action, speech and drawing records. WirePoint's nextPoint and
 * lastPoint references let points be chained in both directions.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class KnockBack {

	public bool active;
	public float force;
	public bool useVectorToTarget;
	public Vector3 direction;
	public bool supressY;

}

[System.Serializable]
public class SimpleCutscene {

	public bool enabled;
	/// <summary>
	/// Field initializer defaults only apply to newly created instances; Unity keeps the serialized
	/// value for instances that already exist.
	/// </summary>
	public Vector3 targetOffset = Vector3.zero;
	public float zoomLevel = 0.5f;

}

[System.Serializable]
public class InteractableData {

	public DrawingType drawingType;
	public bool enabled;

}

/// <summary>
/// WirePoint has no System.Serializable attribute, so Unity does not save its fields; its links
/// exist only while the game runs.
/// </summary>
public class WirePoint {

	public Wireable wiredObject;
	public Vector3 pointPosition;

	public WirePoint nextPoint;
	public WirePoint lastPoint;

	public WirePoint intersectedPoint;

}

[System.Serializable]
public class CutsceneInstruction {

	public CutsceneInstructionType instructionType;
	/// <summary>
	/// Both object lists start empty rather than null, so a new instruction can be iterated
	/// straight away.
	/// </summary>
	public List<EventDelegate> callMethods = new List<EventDelegate>();

	public float time;
	public string comment;

	public bool waitForFinish;

	public MusicQueue[] queueMusic;
	public MusicQueue[] dequeueMusic;

	public List<GameObject> enable = new List<GameObject>();
	public List<GameObject> disable = new List<GameObject>();

	public StickmanInstructionInfo stickmanInfo;
	public AnimatorInstructionInfo animInfo;
	public CameraInstructionInfo cameraInfo;
    public MessengerInfo messengerInfo;
    public AudioClip audioClip;

}



[System.Serializable]
public class CameraInstructionInfo {

    public CameraCutsceneAction state;
	public bool enableMovement;

	public CinematicTarget targetType;
	public Transform targetTransform;
    public Vector3 targetPosition;
    public Vector3 offset;

	public CameraTransitionType transition;

	public float shakeAmount;
	public float shakeDuration;

	public float zoom = 1f;
    /// <summary>
    /// A value of 5 matches Unity's default orthographic camera size.
    /// </summary>
    public float targetOrthoSize = 5f;
	public bool letterbox = true;

	public float cameraSpeed = 1f;

	public bool preventDamage = true;
	public bool preventDrawing = true;

}

[System.Serializable]
public class StickmanInstructionInfo {

	public StickmanType stickmanType;
	public StickmanCutsceneAction type = StickmanCutsceneAction.Walk;

	public StickmanInstructionWalkInfo walkInfo;
	public StickmanInstructionActionInfo actionInfo;
	public StickmanInstructionSpeechInfo speechInfo;
	public StickmanInstructionChangeDrawingInfo drawingInfo;

}

[System.Serializable]
public class StickmanInstructionWalkInfo {

	public Transform walkTarget;
	public Vector2 walkPosition;

	public float walkSpeed = 1f;
	public bool teleport;

}

[System.Serializable]
public class StickmanInstructionActionInfo {

	public StickmanAction action = StickmanAction.Idle;

}

[System.Serializable]
public class StickmanInstructionSpeechInfo {

	public bool show = true;

	public bool showSpecial;
	public int specialIndex;
	public bool hideSpecial;

	public string specialState = string.Empty;
	/// <summary>
	/// Multiline gives the speech text a multi-line box in the inspector.
	/// </summary>
	[Multiline]
	public string text = string.Empty;
	public float bubbleSize = 1f;
	public int fontSize = 48;
	public SpeechBubbleTextEffect textEffect;

}

[System.Serializable]
public class StickmanInstructionChangeDrawingInfo {

	public StickmanVariant npcVariant;

}

[System.Serializable]
public class AnimatorInstructionInfo {

	public AnimatorCutsceneAction type;
	public GameObject target;
	public string animVarName = string.Empty;
	public bool animBool;
	public bool useSkipTrigger;
	public float animFloat;
	public int animInt;

}

[System.Serializable]
public class MessengerInfo {
    public string key;
    public string message;
}

[System.Serializable]
public class SoundList {

	public List<AudioClip> clips;

}
