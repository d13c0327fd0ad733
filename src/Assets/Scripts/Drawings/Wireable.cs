using System.Collections.Generic;
using UnityEngine;

// A power box that drawn wires (WireDrawing) connect to.
// - A source (input == false, no converter) supplies powerType to the wires drawn to it.
// - An input (input == true) belongs to a machine (Powerable, PoweredInteractable...): it is activated
//   when a stable wire of its powerType brings power from a source.
// - A converter box (ConverterBox) is a pair of halves pointing at each other through `converter`:
//   once its input half is powered, its output half supplies its own power type.
// A completed wire calls Input(type) on the boxes it touches and Output() on converters; a wire
// that dies calls Test(crossed, false) so each box re-checks what still powers it.
public class Wireable : MonoBehaviour
{
    public PowerType powerType = PowerType.None;
    public bool input;
    public bool activated;

    // The other half of a converter box (set by ConverterBox), null for plain boxes.
    public Wireable converter;

    public List<WireDrawing> connectedWires = new List<WireDrawing>();

    private bool isOutputHalf
    {
        get { return converter != null && !input; }
    }

    // A wire carrying `incoming` power reached this box.
    public void Input(PowerType incoming)
    {
        if (!enabled || activated || !Accepts(incoming))
        {
            return;
        }
        if (isOutputHalf && !converter.activated)
        {
            return;
        }
        if (input && !HasLivePower())
        {
            // Fed only by converters that are not powered yet: Output() pushes the power later.
            return;
        }

        activated = true;
        OnInputActivated();
    }

    // Passes power across a converter box: a powered input half powers its output half.
    public void Output()
    {
        if (converter == null)
        {
            return;
        }

        Wireable outputHalf = input ? converter : this;
        Wireable inputHalf = input ? this : converter;
        if (inputHalf.activated && !outputHalf.activated && outputHalf.enabled)
        {
            outputHalf.activated = true;
            outputHalf.OnInputActivated();
        }
    }

    // Re-checks the box after a wire changed. A crossed wire shorts the box out; `powered` says
    // whether the calling wire still powers it, otherwise the box stays activated only while
    // another live wire brings it power.
    public void Test(bool crossed, bool powered)
    {
        connectedWires.RemoveAll(w => w == null || w.destroying);

        bool wasActivated = activated;

        if (crossed)
        {
            activated = false;
        }
        else if (powered)
        {
            activated = enabled;
        }
        else if (isOutputHalf)
        {
            activated = converter.activated;
        }
        else if (input)
        {
            activated = HasLiveWire() && HasLivePower();
        }
        else
        {
            activated = HasLiveWire();
        }

        if (wasActivated && !activated)
        {
            OnPowerLost();
        }
        else if (!wasActivated && activated)
        {
            OnInputActivated();
        }
    }

    // Called when the box becomes powered.
    protected virtual void OnInputActivated()
    {
        if (converter != null && input)
        {
            Output();
        }
        else if (isOutputHalf)
        {
            PushPowerDownstream();
        }
    }

    private void OnPowerLost()
    {
        if (converter != null && input)
        {
            converter.Test(false, false);
        }
        else if (isOutputHalf)
        {
            foreach (Wireable box in BoxesDownstream())
            {
                box.Test(false, false);
            }
        }
    }

    // The output half of a converter came on: the machines already wired to it start.
    private void PushPowerDownstream()
    {
        foreach (WireDrawing wire in WiresReached())
        {
            if (!wire.powerActivated || wire.wireState != WireState.Stable)
            {
                continue;
            }
            for (int i = 0; i < wire.connectedInputs.Count; i++)
            {
                wire.connectedInputs[i].Input(wire.powerType);
            }
            for (int i = 0; i < wire.connectedConverters.Count; i++)
            {
                if (wire.connectedConverters[i].input)
                {
                    wire.connectedConverters[i].Input(wire.powerType);
                }
            }
        }
    }

    // The boxes that take power from the wires reached from this box.
    private List<Wireable> BoxesDownstream()
    {
        List<Wireable> boxes = new List<Wireable>();
        foreach (WireDrawing wire in WiresReached())
        {
            for (int i = 0; i < wire.connectedInputs.Count; i++)
            {
                if (!boxes.Contains(wire.connectedInputs[i]))
                {
                    boxes.Add(wire.connectedInputs[i]);
                }
            }
            for (int i = 0; i < wire.connectedConverters.Count; i++)
            {
                Wireable box = wire.connectedConverters[i];
                if (box.input && !boxes.Contains(box))
                {
                    boxes.Add(box);
                }
            }
        }
        boxes.Remove(this);
        return boxes;
    }

    private bool Accepts(PowerType incoming)
    {
        if (incoming == PowerType.None)
        {
            return false;
        }
        return powerType == PowerType.Any || incoming == PowerType.Any || incoming == powerType;
    }

    // A connected wire that is stable and of a power type this box takes.
    private bool HasLiveWire()
    {
        for (int i = 0; i < connectedWires.Count; i++)
        {
            WireDrawing wire = connectedWires[i];
            if (wire && !wire.destroying && wire.wireState == WireState.Stable && Accepts(wire.powerType))
            {
                return true;
            }
        }
        return false;
    }

    // Whether the wires connected here (and the wires touching them) are fed by a source box
    // or by a powered converter.
    private bool HasLivePower()
    {
        foreach (WireDrawing wire in WiresReached())
        {
            if (wire.connectedOutputs.Count > 0)
            {
                return true;
            }
            for (int i = 0; i < wire.connectedConverters.Count; i++)
            {
                Wireable box = wire.connectedConverters[i];
                if (box && box != this && box.isOutputHalf && box.activated)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // Every live wire connected to this box, directly or through wires crossing each other.
    private List<WireDrawing> WiresReached()
    {
        List<WireDrawing> reached = new List<WireDrawing>();
        Queue<WireDrawing> open = new Queue<WireDrawing>();
        for (int i = 0; i < connectedWires.Count; i++)
        {
            open.Enqueue(connectedWires[i]);
        }

        while (open.Count > 0)
        {
            WireDrawing wire = open.Dequeue();
            if (!wire || wire.destroying || reached.Contains(wire))
            {
                continue;
            }
            reached.Add(wire);
            for (int i = 0; i < wire.connectedWires.Count; i++)
            {
                open.Enqueue(wire.connectedWires[i]);
            }
        }
        return reached;
    }
}
