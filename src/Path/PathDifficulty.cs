/*
 * Works out each level's path generation settings from values set in the inspector. There are
 * three probabilities (modifiers, corners, obstacles) that grow in proportion to the level and are
 * then clamped to a maximum. The segment count grows in whole steps and gets random jitter. Init,
 * or Reset, which only calls it, writes the Debug fields, and the public getters return those, so
 * it must run before they are read.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path
{
  public class PathDifficulty : MonoBehaviour
  {
    [Header("Modifiers")]
    [SerializeField]
    private Probability _baseModifierProbability;

    [SerializeField]
    private Probability _maxModifierProbability;

    [SerializeField]
    private int _numLevelsToIncreaseModifiers;

    [SerializeField]
    private Probability _modifierIncrease;

    [Header("Num Segments")]
    [SerializeField]
    private int _baseNumSegments;

    [SerializeField]
    private int _numLevelsToIncreaseSegments;

    [SerializeField]
    private int _maxNumSegments;

    [SerializeField]
    private int _numSegmentsVariation;

    [Header("Corners")]
    [SerializeField]
    private Probability _baseCornerProbability;

    [SerializeField]
    private Probability _maxCornerProbability;

    [SerializeField]
    private Probability _cornerIncrease;

    [SerializeField]
    private int _numLevelsToIncreaseCorner;

    [Header("Obstacles")]
    [SerializeField]
    private Probability _baseObstacleProbability;

    [SerializeField]
    private int _numLevelsToIncreaseObstacle;

    [SerializeField]
    private Probability _maxObstacleProbability;

    [SerializeField]
    private Probability _obstacleIncrease;

    [Header("Debug")]
    [SerializeField]
    private Probability _modifierProbability;

    [SerializeField]
    private int _numSegments;

    [SerializeField]
    private Probability _cornerProbability;

    [SerializeField]
    private Probability _obstacleProbability;

    public Probability curveProbability { get; private set; }
    public Probability modifierProbability => _modifierProbability;
    public int numSegments => _numSegments;
    public Probability cornerProbability => _cornerProbability;
    public Probability obstacleProbability => _obstacleProbability;

    public void Init(int level)
    {
      _modifierProbability = _baseModifierProbability;
      // The increase is scaled by level divided by the interval, done in float so it grows
      // smoothly. For example, level 6 with an interval of 4 gives a factor of 1.5 before the
      // maximum is applied.
      var modifierIncrease = Probability.Scale(_modifierIncrease, level / (float)_numLevelsToIncreaseModifiers);
      _modifierProbability.Add(modifierIncrease);
      _modifierProbability.Clamp(_maxModifierProbability);

      // Integer division makes the count rise once per interval. For example, base 5, interval 3
      // and level 7 give 5 + 2 = 7. An interval of 0 throws DivideByZeroException here.
      _numSegments = _baseNumSegments + (level / _numLevelsToIncreaseSegments);
      // Unity's int Random.Range excludes its maximum, so the jitter lies in [-v, v-1]. A
      // variation of 0 adds nothing.
      _numSegments += Random.Range(-_numSegmentsVariation, _numSegmentsVariation);
      // The final count is kept within [base, max], so negative jitter never goes below the base
      // count.
      if (_numSegments < _baseNumSegments)
      {
        _numSegments = _baseNumSegments;
      }
      else if (_numSegments > _maxNumSegments)
      {
        _numSegments = _maxNumSegments;
      }

      _cornerProbability = _baseCornerProbability;
      var curveIncrease = Probability.Scale(_cornerIncrease, level / (float)_numLevelsToIncreaseCorner);
      _cornerProbability.Add(curveIncrease);
      _cornerProbability.Clamp(_maxCornerProbability);

      _obstacleProbability = _baseObstacleProbability;
      var obstacleIncrease = Probability.Scale(_obstacleIncrease, level / (float)_numLevelsToIncreaseObstacle);
      _obstacleProbability.Add(obstacleIncrease);
      _obstacleProbability.Clamp(_maxObstacleProbability);
    }

    /// <summary>
    /// Each field restarts from its base value inside Init, so nothing from an earlier level
    /// carries over.
    /// </summary>
    public void Reset(int level)
    {
      Init(level);
    }
  }
}
