// Stand-in for NGUI's UITexture (NGUI package): a texture widget; keeps the widget state only.
public class UITexture : UIBasicSprite
{
}
