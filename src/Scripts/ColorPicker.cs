/*
 * Builds and drives a scrolling colour strip. Start creates one button per available colour,
 * collected ones first, lays them out side by side and hands them to the wrap and centering
 * components. Centering a button makes it the drawing colour if it is collected, or shows a hint
 * naming where to find it if not. Update scales buttons by their distance from the center
 * transform, while SelectColor and CheckColor scroll the strip to match DrawingManager's current
 * colour. Refresh re-labels the existing buttons after the collected set changes.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ColorPicker : MonoBehaviour {

    public static ColorPicker instance;
    public GameObject colorButtonPrefab;
    public Transform center;
    private UIWrapContent _wrapContent;
    private ThicknessButtonPanel _thicknessButtonPanel;
    public UILabel buddyLabel;
    private UICenterOnChild _centerOnChild;
    private UIColorButton[] _colorButtons;
    
    private float _buttonWidth;
    
    /// <summary>
    /// Colour of the last centered button, collected or not; CheckColor compares against it.
    /// </summary>
    private Color highlightedColor;
    
    private List<EpicColor> collected;
    private List<EpicColor> notCollected;
    
    [HideInInspector]
    public bool ready;
    
    void Awake()
    {
        instance = this;
        
        _thicknessButtonPanel = FindObjectOfType<ThicknessButtonPanel>();
        
        _buttonWidth = colorButtonPrefab.GetComponent<UIWidget>().width;
        _wrapContent = GetComponent<UIWrapContent>();
        
        _centerOnChild = GetComponent<UICenterOnChild>();
        
    }
    
    void Start () 
    {          
        _centerOnChild.onCenter += OnCenter;
        
        SetCollected();
        
        int i = 0;
        foreach(EpicColor epicColor in collected)
        {
            GameObject newButton = NGUITools.AddChild(gameObject,colorButtonPrefab);
            
            newButton.tag = tag;
            
            // Buttons sit at i times the prefab width, e.g. width 100 with three collected colours
            // puts them at 0, 100 and 200, and the first uncollected one at 300.
            newButton.transform.localPosition = new Vector3(i * _buttonWidth,0,0);
            
            UIColorButton button = newButton.GetComponent<UIColorButton>();
            
            button.Setup(epicColor,true);
            
            i++;
        }
        
        foreach(EpicColor epicColor in notCollected)
        {
            GameObject newButton = NGUITools.AddChild(gameObject,colorButtonPrefab);
            
            newButton.tag = tag;
            
            newButton.transform.localPosition = new Vector3(i * _buttonWidth,0,0);
            
            UIColorButton button = newButton.GetComponent<UIColorButton>();
            
            button.Setup(epicColor,false);
            
            i++;
        
        }
        
        // Cached once here; Refresh and Update rely on it, so Refresh needs Start to have run.
        _colorButtons = GetComponentsInChildren<UIColorButton>();
        
        _wrapContent.SortBasedOnScrollMovement();
        _wrapContent.WrapContent();
        
        CheckColor();
    }
    
	public void SetCollected()
    {
        collected = new List<EpicColor>();
        notCollected = new List<EpicColor>();
        
        // A colour counts as collected if it is a starting colour or its buddy was saved as
        // collected, and the order follows AvailableColors.
        foreach(EpicColor color in EpicColors.AvailableColors)
        {            
            if (EpicColors.StartingColors.Contains(color))
            {
                collected.Add(color);
            }
            else if (SaveGameManager.instance.saveData.collectedColorBuddies.Contains(color))
            {
                collected.Add(color);
            }
            else
            {
                notCollected.Add(color);
            }            
        }
    }

    public void Refresh()
    {
        int i = 0;
        
        SetCollected();
        
        foreach(UIColorButton button in _colorButtons)
        {
            // Reuses the buttons in place without moving them: with 5 collected colours, index 5
            // gets notCollected[0]. The button count must equal both lists together.
            if (i<collected.Count)
            {
                button.Setup(collected[i],true);
            }
            else
            {
                button.Setup(notCollected[i - collected.Count],false);
            }
            
            i++;
        }
    }
    
    // Update is called once per frame
	void Update () {
        if (_colorButtons != null)
        {
            foreach(UIColorButton button in _colorButtons)
            {
                Vector3 centerPosition = center.position;
                float xDistance = Mathf.Abs(centerPosition.x - button.transform.position.x);
                // The x distance in world units maps to a scale of 1 - d, kept between 0.7 and 1:
                // d = 0.1 gives 0.9, and d = 0.5 or more gives 0.7.
                float percentCloseness = Mathf.Clamp(1 - xDistance,.7f,1);

                button.SetScale(new Vector3(percentCloseness,percentCloseness,percentCloseness));
            }
        }
	}
    
    void OnCenter(GameObject centeredObject)
    {
        if (centeredObject && ready)
        {
            UIColorButton button = centeredObject.GetComponent<UIColorButton>();
            
            highlightedColor = button.color;
            
            if (button.collected)
            {
                if (buddyLabel)
                {
                    buddyLabel.text = " ";
                }
                
                DrawingManager.instance.SetColor(button.color);
                _thicknessButtonPanel.SetColor(button.color);
            }
            else 
            {
                if (buddyLabel)
                {
                    // Uncollected colours leave the drawing colour unchanged and fill the
                    // <CHAPTER> placeholder in the localized hint.
                    string buddyString = Localization.Get("FindMeColorBuddy").Replace("<CHAPTER>", Constants.GetChapterFromColor(button.epicColor));
                
                    buddyLabel.text = buddyString;
                }
            }
        }
    }
    
    public void SelectColor(Color color)
    {
        _centerOnChild.enabled = false;
        _centerOnChild.enabled = true;
        
        // If no button has exactly this colour, the strip is not moved.
        foreach(UIColorButton button in _colorButtons)
        {
            if (button.color == color)
            {
                _centerOnChild.CenterOn(button.transform);
                break;
            }
        }
    }
    
    public void CheckColor()
    {
        // Scrolls only when the drawing colour differs from what is centered, so a matching strip
        // is left where it is.
        if (DrawingManager.instance.selectedColor != highlightedColor)
        {
            SelectColor(DrawingManager.instance.selectedColor);
        }
    }
    
    
}
