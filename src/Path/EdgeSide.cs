/*
 * Which side of a path edge: Left or Right.
 */
namespace Game.Path
{
  public enum EdgeSide
  {
    Left,
    Right
  }
}
