/*
 * Directions a path segment can take; Undef is the zero default.
 */
namespace Game.Path
{
  public enum SegmentDirection
  {
    Undef,
    Forward,
    Left,
    Right,
    Back
  }
}
