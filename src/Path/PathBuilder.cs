/*
 * Generates a level's path as a chain of straight and corner segments, then finishes it with a
 * start cap, a goal and an end cap. Build reseeds Unity's random generator from the level number.
 * It lays each new segment at the previous one's end and heading and draws modifiers for each
 * segment. It then runs Setup on every segment and merges their bounds. The segment list, goal
 * segment and bounds persist until Clear.
 */
using System.Collections.Generic;
using Talnofen.Math;
using UnityEngine;

namespace Game.Path
{
    [RequireComponent(typeof(SegmentFactory))]
    public class PathBuilder : MonoBehaviour
    {
        public List<Segment> segments { get; private set; }
        public Goal.GoalSegment goalSegment { get; private set; }
        public Bounds bounds { get { return _bounds; } }

        /// <summary>
        /// Maps a heading to the headings GetNextDirection may pick after it.
        /// </summary>
        Dictionary<SegmentDirection, SegmentDirection[]> _directionToAvailableDirections;

        SegmentFactory _factory;
        Bounds _bounds;

        public void Build(int levelNumber, Vector3 origin, int numSegments, Transform parent, 
            PathProperties properties, Probability cornerProbability, 
            Modifiers.ModifiersManager modifiersManager) {

            // The seed is 1000 × the level number, so level 3 seeds 3000 and gets the same random
            // draws each time. The previous generator state is saved so it can be put back at the
            // end.
            int seed = levelNumber * 1000;
            Random.State previousState = Random.state;
            Random.InitState(seed);

            Segment prevSeg = null;

            for(int i = 0; i < numSegments; ++i) {
                Segment seg = null;

                if(prevSeg == null) {
                    seg = CreateFirstSegment(origin, ref properties);
                }
                else {
                    seg = CreateNextSegment(prevSeg, cornerProbability, ref properties);
                }

                // Modifiers are drawn right after each segment is created, so they are taken from
                // the manager in path order.
                AddModifiers(seg, modifiersManager, ref properties);

                seg.trans.parent = parent;
                prevSeg = seg;
                // Build never empties segments itself, so Clear has to run before building again,
                // or new segments are appended after old ones.
                segments.Add(seg);
            }

            Segment firstSegment = segments[0];
            CapSegment startCap = _factory.CreateSegment<CapSegment>();
            // The start cap faces opposite the first segment's heading, so its rounded edge closes
            // off the path behind the origin.
            SegmentDirection startDirection = SegmentHelper.GetOppositeDirection(firstSegment.startDirection);
            
            startCap.Init(firstSegment.start, startDirection, properties.pathWidth);
            startCap.trans.parent = parent;
            // Ramps are excluded before the cap's modifiers are drawn, matching the exclusions on
            // the first straight.
            startCap.AddModifierExclusion(Modifiers.ModifierType.RampDown);
            startCap.AddModifierExclusion(Modifiers.ModifierType.RampUp);
            AddModifiers(startCap, modifiersManager, ref properties);
            // Inserting at index 0 keeps the list in path order with the cap ahead of the chain.
            segments.Insert(0, startCap);

            Segment lastSegment = segments[segments.Count - 1];
            goalSegment = _factory.CreateSegment<Goal.GoalSegment>();
            // The goal continues from the last chain segment's end along its end heading.
            goalSegment.Init(lastSegment.end, lastSegment.endDirection, 2f, properties.pathWidth);
            goalSegment.trans.parent = parent;
            AddModifiers(goalSegment, modifiersManager, ref properties);
            segments.Add(goalSegment);

            // lastSegment is re-read so the end cap attaches to the goal's end rather than the
            // chain's.
            lastSegment = segments[segments.Count - 1];
            CapSegment endCap = _factory.CreateSegment<CapSegment>();
            endCap.Init(lastSegment.end, lastSegment.endDirection, properties.pathWidth);
            endCap.trans.parent = parent;
            AddModifiers(endCap, modifiersManager, ref properties);
            segments.Add(endCap);

            int numSegs = segments.Count;
            // Setup runs only once every segment, including caps and goal, exists and has its
            // modifiers.
            for(int i = 0; i < numSegs; ++i) {
                segments[i].Setup(ref properties);
            }

            // Starting from the first segment's bounds, instead of a default Bounds, keeps the
            // world origin from being pulled into the result.
            _bounds = segments[0].bounds;

            for(int i = 1; i < numSegs; ++i) {
                _bounds.Encapsulate(segments[i].bounds);
            }

            // Expand(1) grows the size by 1 on each axis, moving each face out by 0.5.
            _bounds.Expand(1f);

            Random.state = previousState;
        }

        public void Clear() {
            _bounds = new Bounds();
            segments.Clear();
            goalSegment = null;
        }

        void AddModifiers(Segment seg, Modifiers.ModifiersManager modifiersManager, ref PathProperties properties) {
            // Takes up to numModifiers modifiers from the manager; a None ends the loop early.
            for(int j = 0; j < modifiersManager.numModifiers; ++j) {
                Modifiers.ModifierType modifierType = modifiersManager.GetModifier();
                if(modifierType == Modifiers.ModifierType.None)
                    break;

                seg.AddModifier(modifierType, ref properties);
            }
        }

        void Awake() {
            _directionToAvailableDirections = new Dictionary<SegmentDirection, SegmentDirection[]>();
            AddAvailableDirections(SegmentDirection.Forward, new SegmentDirection[] {SegmentDirection.Forward, SegmentDirection.Left, SegmentDirection.Right});
            AddAvailableDirections(SegmentDirection.Left, new SegmentDirection[] {SegmentDirection.Left, SegmentDirection.Forward});
            AddAvailableDirections(SegmentDirection.Right, new SegmentDirection[] {SegmentDirection.Forward, SegmentDirection.Forward});

            _factory = GetComponent<SegmentFactory>();
            segments = new List<Segment>();
            _bounds = new Bounds();
        }

        void AddAvailableDirections(SegmentDirection direction, SegmentDirection[] available) {
            _directionToAvailableDirections.Add(direction, available);
        }

        SegmentDirection GetNextDirection(SegmentDirection prevDir) {
            SegmentDirection[] available = _directionToAvailableDirections[prevDir];
            // Random.Range with ints excludes the upper bound, giving a uniform index into the
            // array.
            int random = Random.Range(0, available.Length);

            return available[random];
        }

        Segment CreateFirstSegment(Vector3 origin, 
            ref PathProperties properties) {
            // The first segment always heads Forward and cannot take ramps.
            SegmentDirection dir = SegmentDirection.Forward;

            StraightSegment first = _factory.CreateSegment<StraightSegment>();
            first.Init(origin, dir, properties.pathWidth, properties.segmentLength);
            first.AddModifierExclusion(Modifiers.ModifierType.RampUp);
            first.AddModifierExclusion(Modifiers.ModifierType.RampDown);

            return first;
        }

        Segment CreateNextSegment(
            Segment prevSeg,
            Probability cornerProbability,
            ref PathProperties properties) {

            // A passing probability test yields a corner; otherwise the path continues straight.
            if(cornerProbability.Test()) {
                return CreateNextCorner(prevSeg, ref properties);
            }
            
            return CreateNextStraight(prevSeg, ref properties);
        }

        Segment CreateNextStraight(Segment prevSeg, ref PathProperties properties) {
            StraightSegment seg = _factory.CreateSegment<StraightSegment>();
            // A straight keeps the previous segment's end heading.
            seg.Init(prevSeg.end, prevSeg.endDirection, properties.pathWidth, properties.segmentLength);
            return seg;
        }

        Segment CreateNextCorner(Segment prevSeg, ref PathProperties properties) {
            CornerSegment seg = _factory.CreateSegment<CornerSegment>();
            SegmentDirection start = prevSeg.endDirection;
            SegmentDirection end = SegmentDirection.Undef;

            // From Forward, a corner turns Left or Right with equal chance; from Left or Right it
            // turns back to Forward. Any other start heading leaves end as Undef.
            switch(start) {
                case SegmentDirection.Forward:
                    end = Random.value < 0.5f ? SegmentDirection.Left : SegmentDirection.Right;
                    break;

                case SegmentDirection.Left:
                case SegmentDirection.Right:
                    end = SegmentDirection.Forward;
                    break;
            }

            seg.Init(prevSeg.end, start, end, properties.pathWidth, properties.segmentLength);
            return seg;
        }

        void OnDrawGizmos() {
            // The bounds box is drawn in green once Awake has created the segment list.
            if(segments != null) {
                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(_bounds.center, _bounds.size);
            }
        }
    }
}
