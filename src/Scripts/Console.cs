//A debug console to use in a build.
using UnityEngine;
using System.Collections.Generic;

public class Console : MonoBehaviour {
    /// <summary>
    /// Gap in pixels kept between the window and each screen edge.
    /// </summary>
    const int _margin = 20;

    Vector2 _scrollPosition;

    bool _show, _collapse, _showOnExc = true;
    Rect _windowRect;
    /// <summary>
    /// Drag handle for GUI.DragWindow: the top 20 pixels, wide enough to cover any window width.
    /// </summary>
    Rect _titleBarRect = new Rect(0, 0, 10000, 20);
    GUIContent _clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    GUIContent _collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    GUIContent _exceptionLabel = new GUIContent("Appear on exception", "Show console when exeption is unhandled.");
    GUIContent _closeLabel = new GUIContent("Close", "Close the console window.");
    GUIContent _openLabel = new GUIContent("Open Console", "Open the console window.");


    static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color> {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow },
    };

    /// <summary>
    /// Every log message received while enabled, in arrival order; only the Clear button empties
    /// it.
    /// </summary>
    public List<Log> logs = new List<Log>();
        
    /// <summary>
    /// The window is sized once from the screen, so on 1920x1080 it is 1880x1040 at (20, 20).
    /// </summary>
    void Awake() { _windowRect = new Rect(_margin, _margin, Screen.width - (_margin * 2), Screen.height - (_margin * 2)); }
    /// <summary>
    /// The handler is attached only while the component is enabled, so messages logged while it is
    /// disabled are not kept.
    /// </summary>
    void OnEnable() { Application.logMessageReceived += HandleLog; }
    void OnDisable() { Application.logMessageReceived -= HandleLog; }
    
    public struct Log {
        public string message;
        public string stackTrace;
        public LogType type;
    }
    
    void OnGUI() {
        if (!_show) {
            if (GUILayout.Button(_openLabel))
                _show = !_show;
            return;
        }
        _windowRect = GUILayout.Window(123456, _windowRect, ConsoleWindow, "Console");
    }

    // Display the contents of the console.
    void ConsoleWindow(int windowID) {
       
        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition);
        
        for (int i = 0; i < logs.Count; i++) {
            Log log = logs[i];

            // Combine identical messages
            if (_collapse) {
                // Collapse hides an entry whose text equals the one just before it in the list, so
                // a run of identical messages shows once; stack traces and types are not compared.
                bool isSame = i > 0 && log.message == logs[i-1].message;
                if (isSame) {
                    continue;
                }
            }

            // Errors and exceptions show red, warnings yellow, and other entries white.
            GUI.contentColor = logTypeColors[log.type];
            GUILayout.Label(log.message + "\n" + log.stackTrace);
        }

        GUILayout.EndScrollView();

        // Reset so the buttons below are not tinted by the last entry's colour.
        GUI.contentColor = Color.white;
        
        GUILayout.BeginHorizontal();

        if (GUILayout.Button(_closeLabel)) { _show = !_show; }
        if (GUILayout.Button(_clearLabel)) { logs.Clear(); }

        _collapse = GUILayout.Toggle(_collapse, _collapseLabel, GUILayout.ExpandWidth(false));
        _showOnExc = GUILayout.Toggle(_showOnExc, _exceptionLabel, GUILayout.ExpandWidth(false));
        
        GUILayout.EndHorizontal();
        
        GUI.DragWindow(_titleBarRect);
    }        

    void HandleLog(string message, string stackTrace, LogType type) {
        logs.Add(new Log {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });

        // An exception opens the window automatically unless the toggle is off.
        if (_showOnExc && type == LogType.Exception) {
            _show = true;
        }
    }
}
