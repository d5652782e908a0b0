/*
 * Abstract base for one piece of path. Subclasses supply start, end, directions, center points,
 * edge points and which modifiers they accept. This class turns those into a floor mesh, wall
 * meshes and bounds. The expected order is: Awake allocates the lists, a subclass initialises,
 * AddModifier may move the end for ramps, and Setup builds points, the floor, the walls and then
 * the bounds. Modifiers and exclusions are stored as dictionary keys, and only the keys are
 * checked here.
 */
using System.Collections.Generic;
using Game.Path.Modifiers;
using UnityEngine;

namespace Game.Path
{
  public abstract class Segment : MonoBehaviour
  {
    [SerializeField]
    private FloorMesh _floorMesh;

    [SerializeField]
    private WallMesh[] _wallMeshes;

    protected List<Vector3> _leftPoints;
    protected List<Vector3> _rightPoints;
    protected List<Vector3> _points;
    protected Dictionary<ModifierType, bool> _modifiers;
    protected Dictionary<ModifierType, bool> _excludedModifiers;
    protected bool _inited;
    private Bounds _bounds;

    public abstract SegmentType segmentType { get; }
    public abstract Vector3 start { get; }
    public abstract Vector3 end { get; protected set; }
    public abstract SegmentDirection startDirection { get; }
    public abstract SegmentDirection endDirection { get; }

    protected abstract bool CanHaveModifier(ModifierType type);
    protected abstract void SetupCenterPoints(List<Vector3> points, ref PathProperties properties);
    protected abstract void SetupEdgePoints(List<Vector3> center, List<Vector3> left, List<Vector3> right);
    public FloorMesh floorMesh => _floorMesh;

    /// <summary>
    /// Linear search that returns the first wall with the given side, or null if there is none.
    /// </summary>
    public WallMesh GetWallMesh(EdgeSide side)
    {
      for (int i = 0; i < _wallMeshes.Length; i++)
      {
        var mesh = _wallMeshes[i];

        if (mesh.edgeSide == side)
        {
          return mesh;
        }
      }

      return null;
    }

    public bool toRemove { get; protected set; }
    public Transform trans { get; private set; }
    public List<Vector3> GetEdgePoints(EdgeSide side)
    {
      switch (side)
      {
        case EdgeSide.Left:
          return _leftPoints;
        case EdgeSide.Right:
          return _rightPoints;
        default:
          return null;
      }
    }

    /// <summary>
    /// Returns the unit vector from the center point to the edge point at the same index. WallMesh
    /// uses it as the outward direction for wall thickness.
    /// </summary>
    public virtual Vector3 GetEdgePointPerp(EdgeSide side, int index)
    {
      switch (side)
      {
        case EdgeSide.Left:
          return GetPointPerp(_leftPoints, index);
        case EdgeSide.Right:
          return GetPointPerp(_rightPoints, index);
        default:
          return Vector3.zero;
      }
    }
    public List<Vector3> centerPoints => _points;
    public Bounds bounds => _bounds;

    /// <summary>
    /// Point lists are appended to and never cleared here, so Setup is meant to run once per
    /// segment, after all modifiers are added.
    /// </summary>
    public virtual void Setup(ref PathProperties properties)
    {
      SetupCenterPoints(_points, ref properties);
      SetupEdgePoints(_points, _leftPoints, _rightPoints);
      _floorMesh.CreateMesh(this);

      var wallThickness = properties.wallThickness;
      var wallHeightAbove = properties.wallHeightAboveFloor;
      var wallHeightBelow = properties.wallHeightBelowFloor;

      // NoWalls takes precedence over SmallWalls. A height of -0.1 puts the wall top 0.1 below the
      // edge point's height, keeping only the part below the floor.
      if (HasModifier(ModifierType.NoWalls))
      {
        wallHeightAbove = -0.1f;
      }
      else if (HasModifier(ModifierType.SmallWalls))
      {
        wallHeightAbove = properties.smallWallsHeight;
      }

      var count = _wallMeshes.Length;
      for (var i = 0; i < count; i++)
      {
        _wallMeshes[i].CreateMesh(this, wallThickness, wallHeightAbove, wallHeightBelow);
      }

      CalcBounds();
    }

    /// <summary>
    /// A modifier is silently ignored if the subclass rejects it, if it is excluded, or if it is
    /// already present. Ramps move end vertically, so they must be added before Setup builds points
    /// from end. For example, rampHeight 1 turns end (0,0,10) into (0,1,10).
    /// </summary>
    public void AddModifier(ModifierType modifier, ref PathProperties properties)
    {
      if (!CanHaveModifier(modifier))
      {
        return;
      }

      if (_excludedModifiers.ContainsKey(modifier))
      {
        return;
      }

      if (_modifiers.ContainsKey(modifier))
      {
        return;
      }

      _modifiers.Add(modifier, true);

      switch (modifier)
      {
        case ModifierType.RampUp:
          {
            end = end + new Vector3(0f, properties.rampHeight);
          }
          break;
        case ModifierType.RampDown:
          {
            end = end - new Vector3(0f, properties.rampHeight);
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// An exclusion only blocks later AddModifier calls. Modifiers already added stay in place.
    /// </summary>
    public void AddModifierExclusion(ModifierType modifierType)
    {
      if (_excludedModifiers.ContainsKey(modifierType))
      {
        return;
      }

      _excludedModifiers.Add(modifierType, true);
    }

    protected virtual void Awake()
    {
      _leftPoints = new List<Vector3>();
      _rightPoints = new List<Vector3>();
      _points = new List<Vector3>();
      _modifiers = new Dictionary<ModifierType, bool>();
      _excludedModifiers = new Dictionary<ModifierType, bool>();

      trans = transform;
      _bounds = new Bounds();

      // OnDrawGizmos checks this flag so it draws nothing before Awake has allocated the lists.
      _inited = true;
    }

    protected bool HasModifier(ModifierType type)
    {
      return _modifiers.ContainsKey(type);
    }

    private Vector3 GetPointPerp(List<Vector3> edge, int index)
    {
      // The bound check uses the center count, so each edge list must be at least as long as the
      // center list.
      var count = _points.Count;
      if (index >= count)
      {
        return Vector3.zero;
      }

      var edgePoint = edge[index];
      var point = _points[index];
      return (edgePoint - point).normalized;
    }

    /// <summary>
    /// Local floor and wall bounds are merged, and only the segment's position is then added. Its
    /// rotation and scale are not applied.
    /// </summary>
    private void CalcBounds()
    {
      _bounds = _floorMesh.mesh.bounds;

      var count = _wallMeshes.Length;
      for (int i = 0; i < count; i++)
      {
        var wallMesh = _wallMeshes[i];
        var wallBounds = wallMesh.mesh.bounds;
        _bounds.Encapsulate(wallBounds);
      }

      _bounds.center += trans.position;
    }

    private void OnDrawGizmos()
    {

      if (!_inited)
      {
        return;
      }

      Gizmos.color = Color.red;
      Gizmos.DrawWireCube(_bounds.center, _bounds.size);
    }
  }
}
