// How a drawn line dies (DrawingMesh.Die).
public enum LineDeaths
{
    None,
    Implode,
    Jaggy,
    Spin,
    Melt,
    SuckTowardsPoint
}
