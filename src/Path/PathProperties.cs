/*
 * A serializable set of inspector-set dimensions for path generation: path width, segment length,
 * wall heights above and below the floor, wall thickness, and the heights used by the small-wall,
 * ramp and bump modifiers. Fields are read only through getters.
 */
using System;
using UnityEngine;

namespace Game.Path
{
[Serializable]
  public struct PathProperties
  {
    [Header("Path")]
    [SerializeField]
    private float _pathWidth;

    [SerializeField]
    private float _segmentLength;

    [Header("Walls")]
    [SerializeField]
    private float _wallHeightAboveFloor;

    /// <summary>
    /// WallMesh adds this to the above-floor height, so the total wall height is the sum of both.
    /// </summary>
    [SerializeField]
    private float _wallHeightBelowFloor;

    [SerializeField]
    private float _wallThickness;

    [Header("Modifiers")]
    [SerializeField]
    private float _smallWallsHeight;

    [SerializeField]
    private float _rampHeight;

    [SerializeField]
    private float _bumpHeight;

    public float pathWidth => _pathWidth;
    public float segmentLength => _segmentLength;

    public float wallHeightAboveFloor => _wallHeightAboveFloor;
    public float wallHeightBelowFloor => _wallHeightBelowFloor;
    public float wallThickness => _wallThickness;

    public float smallWallsHeight => _smallWallsHeight;
    public float rampHeight => _rampHeight;
    public float bumpHeight => _bumpHeight;
  }
}
