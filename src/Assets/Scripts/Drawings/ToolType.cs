// Order forced: None = 0 because SaveData.selectedTool is saved as int and a new save has no tool selected.
public enum ToolType
{
    None = 0,
    Pickaxe,
    Sword,
    Key
}
