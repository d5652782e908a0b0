/*
 * Creates segment instances by their concrete type. Awake indexes the prefab list by each prefab's
 * runtime type, and CreateSegment clones the prefab registered for T.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path
{
  public class SegmentFactory : MonoBehaviour
  {
    [SerializeField]
    private Segment[] _prefabs;

    private Dictionary<Type, Segment> _typeToPrefab;

    public T CreateSegment<T>() where T : Segment
    {
      var segType = typeof(T);
      if (_typeToPrefab.ContainsKey(segType))
      {
        // The lookup uses the exact type, so asking for a base type such as Segment finds no
        // subclass prefab. An unregistered type returns null.
        return Instantiate(_typeToPrefab[segType]) as T;
      }
      return null;
    }

    private void Awake()
    {
      _typeToPrefab = new Dictionary<Type, Segment>();

      var count = _prefabs.Length;
      for (int i = 0; i < count; i++)
      {
        var seg = _prefabs[i];
        var type = seg.GetType();
        // Dictionary.Add throws ArgumentException if two prefabs share a type, so each type may
        // appear once.
        _typeToPrefab.Add(type, seg);
      }
    }
  }
}
