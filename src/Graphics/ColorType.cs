/*
 * Keys for the game's colour slots: five values, Track through Background.
 */
namespace Game.Graphics
{
    public enum ColorType
    {
        Track,
        TrackWalls,
        GoalHole,
        Player,
        Background
    }
}
