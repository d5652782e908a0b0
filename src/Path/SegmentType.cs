/*
 * Kinds of path segment: Straight (the default), Corner, Cap and Goal.
 */
namespace Game.Path
{
  public enum SegmentType
  {
    Straight,
    Corner,
    Cap,
    Goal
  }
}
