/*
 * Holds pending animator and movement changes for a cutscene actor as plain fields, each kind with
 * a flag set to true when a value is given. Each setter keeps only the latest name and value, so
 * two calls of the same kind before the flag is cleared keep only the second. The setters only
 * raise flags and never clear them.
 */
using UnityEngine;

public class CutsceneActor : MonoBehaviour
{
    public bool triggerNeedsUpdate;
    public bool boolNeedsUpdate;
    public bool floatNeedsUpdate;
    public bool intNeedsUpdate;
    public bool movementNeedsUpdate;
    public bool stateNeedsUpdate;

    public string triggerName;
    public string boolName;
    public string floatName;
    public string intName;

    public bool boolValue;
    public float floatValue;
    public int intValue;

    public Vector3 movementTarget;

    public int state;

    public void SetTrigger(string name)
    {
        triggerNeedsUpdate = true;
        triggerName = name;
    }

    public void SetBool(string name, bool value)
    {
        boolNeedsUpdate = true;
        boolName = name;
        boolValue = value;
    }

    public void SetFloat(string name, float value)
    {
        floatNeedsUpdate = true;
        floatName = name;
        floatValue = value;
    }

    public void SetInt(string name, int value)
    {
        intNeedsUpdate = true;
        intName = name;
        intValue = value;
    }

    public void SetMovement(Vector3 position)
    {
        movementNeedsUpdate = true;
        movementTarget = position;
    }

    public void SetState(int value)
    {
        stateNeedsUpdate = true;
        state = value;
    }

}
