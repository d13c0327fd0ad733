// Layer numbers (GameObject.layer). 0 and 2 are Unity's built-in Default and Ignore Raycast layers;
// the game's own layers are distinct numbers in 8..31, the range Unity leaves to the project.
public static class LayerConstants
{
    public const int Default = 0;
    public const int IgnoreRaycast = 2;

    public const int Terrain = 8;
    public const int NoDraw = 9;
    public const int DrawOnTop = 10;
    public const int NGUI = 11;
    public const int Stickman = 12;
    public const int Rainable = 13;
    public const int Trees = 14;
    public const int Wireable = 15;
}
