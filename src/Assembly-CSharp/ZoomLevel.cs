// Camera zoom of a CameraZoomZone, nearest to farthest; Default = 0 so an unset zone keeps the normal zoom.
public enum ZoomLevel
{
    Nearest = -2,
    Near = -1,
    Default = 0,
    Far = 1,
    Farthest = 2,
    SuperMondoRidiculousFar = 3
}
