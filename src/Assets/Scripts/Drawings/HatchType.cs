// What hatches from an egg drawing warmed in a nest (Nest.hatchType, EggDrawing).
public enum HatchType
{
    Bird,
    FatBird,
    RedDragon,
    BlueDragon
}
