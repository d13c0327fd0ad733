// Stand-in for NGUI's UIBasicSprite (NGUI package): a sprite widget that keeps its fill amount.
public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}
