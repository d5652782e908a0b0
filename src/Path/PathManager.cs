/*
 * Builds a level's path in a fixed order. The modifiers manager is set up first and handed to the
 * builder, which creates segments from the difficulty's segment count and corner probability. The
 * merger then combines their meshes, and both the renderer and the colliders read the result.
 * Sibling components are fetched in Awake, so Init must come after it. DestroyCurrentPath removes
 * the segment objects and clears the builder and merger so Init can run again.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Path.Modifiers;
using Game.Path.Goal;

namespace Game.Path
{
  [RequireComponent(typeof(PathBuilder))]
  [RequireComponent(typeof(ModifiersManager))]
  [RequireComponent(typeof(PathMeshMerger))]
  public class PathManager : MonoBehaviour
  {
    [SerializeField]
    private PathRender _pathRender;

    [SerializeField]
    private PathColliders _pathColliders;

    [SerializeField]
    private PathProperties _pathProperties;

    private List<Segment> _segments;
    private PathBuilder _builder;
    private GoalSegment _goalSegment;
    private ModifiersManager _modifiersManager;
    private PathMeshMerger _merger;

    public PathColliders colliders => _pathColliders;
    public Bounds bounds { get; private set; }
    public List<Segment> segments => _segments;

    public void Init(Vector3 origin, int level, PathDifficulty pathDifficulty)
    {
      _modifiersManager.Init(level, pathDifficulty);
      _builder.Build(level, origin,
                     pathDifficulty.numSegments,
                     transform,
                     _pathProperties,
                     pathDifficulty.cornerProbability,
                     _modifiersManager);
      _segments = _builder.segments;
      _goalSegment = _builder.goalSegment;
      bounds = _builder.bounds;

      // This must come before the render and collider Init calls, which take meshes from the
      // merger.
      _merger.CreateMeshes(_segments);

      _pathRender.Init(_merger, _goalSegment);
      _pathColliders.Init(_merger, _goalSegment);
    }

    public void DestroyCurrentPath()
    {
      // Before the first Init this is Awake's empty list, so only the builder and merger clears
      // take effect.
      var count = _segments.Count;
      for (int i = 0; i < count; i++)
      {
        Destroy(_segments[i].gameObject);
      }
      _segments.Clear();

      _builder.Clear();

      _merger.Clear();
    }

    private void Awake()
    {
      _segments = new List<Segment>();
      _builder = GetComponent<PathBuilder>();
      _modifiersManager = GetComponent<ModifiersManager>();
      _merger = GetComponent<PathMeshMerger>();
    }

  }
}
