/*
 * Holds a run's save state: last room, health and spawn point, collected items, visited rooms,
 * per-room drawings, completed puzzles and accumulated play time. Play time grows only when
 * CalculateGameTimeSeconds is called, using a timestamp kept out of serialization.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DrawnBelowData
{

    public string lastRoom;
    public float lastHealth;
    public Vector3Data lastSpawn;
    public bool isHardCore = false;

    public float gameTimeSeconds;
    public List<DrawingType> collectedPencils = new List<DrawingType>();
    public List<LevelID> collectedHeartCrystals = new List<LevelID>();
    public List<string> roomsVisited = new List<string>
    {
        "Room0"
    };
    public Dictionary<string, List<DrawingData>> roomDrawings = new Dictionary<string, List<DrawingData>>();
    public List<string> completedPuzzles = new List<string>();

    [NonSerialized]
    public DateTime runStartedOrTimeLastCalculated = DateTime.UtcNow;

    // Add the time elapsed since the last calculation
    public void CalculateGameTimeSeconds()
    {
        // If 90 seconds passed since the stamp, 90 is added and the stamp moves to now, so the
        // next call counts only later time.
        gameTimeSeconds += (float)(DateTime.UtcNow - runStartedOrTimeLastCalculated).TotalSeconds;
        runStartedOrTimeLastCalculated = DateTime.UtcNow;
    }

    // Save a room's drawings to the save data.
    public void SaveRoomDrawings (string room, List<Drawing> drawings) {

        // Replaces any earlier list for the room, so saving twice keeps only the latest drawings.
        roomDrawings[room] = new List<DrawingData>();
        foreach (Drawing drawing in drawings) {
            roomDrawings[room].Add(drawing.GetDrawingData());
        }

    }

    // copy to new instance (NOT a deep copy)
    public DrawnBelowData CopyOf()
    {
        // The lists and dictionary are shared, so adding to the copy's completedPuzzles also
        // changes this instance; the timestamp is not copied.
        return new DrawnBelowData
        {
            collectedPencils = collectedPencils,
            collectedHeartCrystals = collectedHeartCrystals,
            roomsVisited = roomsVisited,
            roomDrawings = roomDrawings,
            completedPuzzles = completedPuzzles,
            lastRoom = lastRoom,
            lastHealth = lastHealth,
            lastSpawn = lastSpawn,
            isHardCore = isHardCore,
            gameTimeSeconds = gameTimeSeconds
        };
    }
}
