// How a creature reacts when it sees the player (Creature.attidude).
public enum CreatureAttitude
{
    Neutral,
    Curious,
    Frightened
}
