using System;
using System.Collections.Generic;

// The player's saved drawings per kind, keyed by slot index (SaveGameManager.drawingSaveData; Json.cs
// stores each dictionary under its field name). A new save starts with every kind empty.
[Serializable]
public class DrawingSaveData
{
    public Dictionary<short, DrawingData> stickmen = new Dictionary<short, DrawingData>();
    public Dictionary<short, DrawingData> friends = new Dictionary<short, DrawingData>();
    public Dictionary<short, DrawingData> swords = new Dictionary<short, DrawingData>();
    public Dictionary<short, DrawingData> pickaxes = new Dictionary<short, DrawingData>();
    public Dictionary<short, DrawingData> keys = new Dictionary<short, DrawingData>();
}
