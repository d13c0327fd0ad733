// What hurt or killed someone. Names forced: UIDeathMenu shows Localization "Death" + damageSource.ToString().
// Generic first: an enemy or trigger with no source set deals generic damage.
public enum DamageSource
{
    Generic,
    Sword,
    Ink,
    InkDestroy,
    Evil,
    Fire,
    FlameRock,
    Drill,
    Rat,
    GiantSnake,
    Jorge
}
