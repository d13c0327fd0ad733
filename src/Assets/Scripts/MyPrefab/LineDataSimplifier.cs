/*
 * Reduces the point count of saved drawings and writes the results as JSON files. Start processes
 * each TextAsset in turn: it deserializes a DrawingData, keeps lines outside the thickness range
 * or in an ignored colour unchanged, and rebuilds the rest with nearly collinear points merged.
 * Totals before and after are logged, the file is written to EasterEggDrawings under
 * Application.dataPath, and the main thread sleeps one second per drawing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;

public class LineDataSimplifier : MonoBehaviour
{
        public TextAsset[] drawingsToSimplify;
        public float intolerance = 2.0f;
        public float minThicknessThreshhold;
        public float maxThicknessThreshhold = 8f;
        public EpicColor[] ignoreColors;

        void Start()
        {
            for (int i = 0; i < drawingsToSimplify.Length; i++)
            {

                    int oldPoints = 0;
                    int newPoints = 0;

                    string name = drawingsToSimplify[i].name;
                    string jsonData = drawingsToSimplify[i].ToString();
                    DrawingData saveLoadData = JsonConvert.DeserializeObject<DrawingData>(jsonData);

                    var newLines = new List<LineData>();
                    for (int j = 0; j < saveLoadData.lines.Count; j++)
                    {
                        var line = saveLoadData.lines[j];

                        // Both bounds are inclusive: a thickness equal to either threshold is
                        // still simplified.
                        if (line.thickness < minThicknessThreshhold || line.thickness > maxThicknessThreshhold)
                        {
                            newLines.Add(line);
                            continue;
                        }

                        if (ignoreColors.Length > 0)
                        {
                            // The Color constructor takes r, g, b, a, so the stored w is read as
                            // red and x, y, z as green, blue and alpha.
                            var unityColor = new Color(line.color.w, line.color.x, line.color.y, line.color.z);
                            EpicColor lineColor = EpicColors.GetEnumFromColor(unityColor);

                            if (ignoreColors.Contains(lineColor))
                            {
                                newLines.Add(line);
                                continue;
                            }
                        }

                        LineData newLine = new LineData();
                        var newPointList = new List<Vector3Data>();

                        // Only points of simplified lines are counted, so the logged totals leave
                        // out lines kept unchanged.
                        oldPoints += line.points.Count;
                        foreach (var point in line.points)
                        {

                            // The first two points are always kept. After that, if the last two
                            // kept points and the incoming one pass ShouldMergeOnLine with
                            // intolerance, the incoming point replaces the last one, stretching
                            // that segment; otherwise it is appended. E.g. kept [P0, P1] and P2 on
                            // the same line give [P0, P2].
                            if (newPointList.Count < 2) {
                                newPointList.Add(point);
                                continue;
                            }


                            var oldPoint = newPointList[newPointList.Count - 2].ToVector3();
                            var newPoint = newPointList[newPointList.Count - 1].ToVector3();
                            if (DrawingUtilities.ShouldMergeOnLine(oldPoint, newPoint, point.ToVector3(), intolerance))
                            {
                                newPointList[newPointList.Count - 1] = point;
                            }
                            else
                            {
                                newPointList.Add(point);
                            }
                        }

                        newLine.points = newPointList;
                        newPoints += newLine.points.Count;
                        newLine.color = line.color;
                        newLine.thickness = line.thickness;
                        newLine.zIndex = line.zIndex;
                        newLine.points = newPointList;
                        newLines.Add(newLine);
                    }
                    saveLoadData.lines = newLines;
                    Debug.Log(name + " Original Points: " + oldPoints);
                    Debug.Log(name + " New Points: " + newPoints);

                    string json = JsonConvert.SerializeObject(saveLoadData);


                    File.WriteAllText(Application.dataPath + "/EasterEggDrawings/" + name + ".json", json);
                    Thread.Sleep(1000);
            }
        }
}
