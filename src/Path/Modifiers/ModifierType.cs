/*
 * Kinds of path modifier; None is zero, the default value.
 */
namespace Game.Path.Modifiers
{
    public enum ModifierType
    {
        None,
        Start,
        Goal,
        BumpUp,
        BumpDown,
        RampUp,
        RampDown,
        NoWalls,
        SmallWalls,
        Zigzag,
        Hills
    }
}
