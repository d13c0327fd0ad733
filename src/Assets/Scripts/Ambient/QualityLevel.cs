// Order forced: QualityManager steps quality with += 1 / -= 1 and compares with < Beautiful / > Simple,
// so the values go from lowest to highest quality.
public enum QualityLevel
{
    Simple,
    Normal,
    Beautiful
}
