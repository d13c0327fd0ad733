// Stand-in for NGUI's UISprite (NGUI package): an atlas sprite widget that keeps its sprite name.
public class UISprite : UIBasicSprite
{
    public string spriteName;
}
