/*
 * Kinds of obstacle placed on the path; Box is the default.
 */
namespace Game.Path.Obstacles
{
    public enum ObstacleType
    {
        Box,
        BoxGroup,
        Bounce,
        Cross
    }
}
