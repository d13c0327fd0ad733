// What a drawing is. Saved as an int (Json: drawing "type", "selectedSketchbookTab", "collectedPencils"), so values
// are only ever appended. Names forced: Minimap parses pencil image names, analytics and the gallery filter use ToString().
// Stickman first: it is the sketchbook's default tab. Player is the player's stickman under a second name
// (CreditsStickman asks SaveGameManager.GetSelectedData for it, which only knows Stickman); declared after
// Stickman so ToString() still gives "Stickman".
public enum DrawingType
{
    Stickman,
    Player = Stickman,
    Friend,
    Key,
    Pickaxe,
    Sword,
    Leaf,
    Wire,
    Egg,
    Ice,
    Rain
}
