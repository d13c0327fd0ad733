// What a creature is doing (Creature.currentAction). None first: it is the idle state and the default.
public enum CreatureAction
{
    None,
    Wandering,
    Patroling,
    Guarding,
    Chasing,
    Fleeing,
    Hiding,
    Appearing,
    Attack1,
    Attack2,
    Attack3,
    Special1,
    Special2,
    Special3,
    Hit,
    Frozen,
    Dying,
    Dead
}
