// Stand-in for NGUI's UILabel (NGUI package): a text widget that keeps its text and font size. Nothing is drawn.
public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}
