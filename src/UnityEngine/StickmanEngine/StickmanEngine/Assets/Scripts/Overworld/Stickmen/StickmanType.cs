// Order forced: CutsceneController.cutsceneActors = new Stickman[7] is indexed by (int)stickmanType, with
// cutsceneActors[0] = Player.instance, so Player = 0 and exactly 7 values. NPC builds resource names
// "NPC" + stickmanType.ToString() + variant.
public enum StickmanType
{
    Player = 0,
    Friend,
    Miner,
    Farmer,
    Scientist,
    Chef,
    Fisherman
}
