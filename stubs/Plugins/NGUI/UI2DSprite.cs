// Stand-in for NGUI's UI2DSprite (NGUI package): a Unity-sprite widget; keeps the widget state only.
public class UI2DSprite : UIBasicSprite
{
}
