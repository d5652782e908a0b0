/*
 * Owns the live balls. It takes them from the pool and tracks them in a list. It returns them when
 * they drop below the world bounds and announces each creation and removal through onEvent. Reset
 * clears the balls and creates the first one, which snaps the shared target transform onto it.
 * After that, each physics step first drops fallen balls, then eases the target toward the ball
 * with the greatest world Z.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Talnofen.Math;
using Talnofen.Utils;
using Game.Graphics;

namespace Game.Agents
{
    public enum AgentManagerEventType
    { 
        AgentCreated,
        AgentRemoved
    }

    public class AgentManagerEvent : UnityEvent<AgentManagerEventData>
    {
    }

    /// <summary>
    /// The payload of onEvent, where agent is the ball just created or removed.
    /// </summary>
    public struct AgentManagerEventData
    {
        public AgentManager sender { get; private set; }
        public Agent agent { get; private set; }
        public AgentManagerEventType eventType { get; private set; }

        public AgentManagerEventData(AgentManagerEventType eventType, AgentManager sender, Agent agent)
        {
            this.eventType = eventType;
            this.sender = sender;
            this.agent = agent;
        }
    }

    [RequireComponent(typeof(AgentPool))]
    public class AgentManager : MonoBehaviour
    {
        /// <summary>
        /// A transform that trails the leading ball, for other code to track.
        /// </summary>
        [SerializeField] private Transform _agentsTarget;
        [SerializeField] private float _agentTargetLerpSpeed;

        private AgentPool _agentPool;
        private List<Agent> _agents;
        /// <summary>
        /// Set by CreateFirstAgent so that the next CreateAgent snaps the target instead of easing
        /// it.
        /// </summary>
        private bool _firstAgent;
        private Vector3 _targetPosition;
        /// <summary>
        /// Only min.y is read: a ball below it counts as fallen.
        /// </summary>
        private Bounds _worldBounds;

        public AgentManagerEvent onEvent { get; private set; }
        public Transform agentsTarget { get { return _agentsTarget; } }
        public List<Agent> agents { get { return _agents; } }
        public int numAgents { get { return _agents.Count; } }

        public void Reset(Vector3 startPos, Bounds worldBounds)
        {
            Clear();
            CreateFirstAgent(startPos, worldBounds);
        }

        public void CreateFirstAgent(Vector3 startPos, Bounds worldBounds)
        {
            _firstAgent = true;
            _worldBounds = worldBounds;
            CreateAgent(startPos);
        }

        public void CreateAgent(Vector3 pos)
        {
            Agent agent = _agentPool.GetNext();
            agent.Init(pos);
            _agents.Add(agent);

            AgentManagerEventData data = new AgentManagerEventData(AgentManagerEventType.AgentCreated, this, agent);
            // Listeners run after the ball has joined the list, so numAgents already counts it.
            onEvent.Invoke(data);

            if (_firstAgent)
            { 
                _targetPosition = agent.trans.position;
                // Snapping keeps the target from easing in from wherever it was left before.
                _agentsTarget.position = _targetPosition;
                _firstAgent = false;
            }
        }

        public void Clear()
        {
            if (_agents.Count > 0)
            {
                // Returns every ball to the pool. AgentRemoved is raised while the list still
                // holds them all, so no listener takes it for the last ball falling.
                for (int i = 0; i < _agents.Count; ++i)
                {
                    Agent agent = _agents[i];
                    AgentManagerEventData data = new AgentManagerEventData(AgentManagerEventType.AgentRemoved, this, agent);
                    onEvent.Invoke(data);
                    _agentPool.AddToPool(agent);
                }
                _agents.Clear();
            }
        }

        /// <summary>
        /// Replaces each ball's velocity rather than adding to it.
        /// </summary>
        public void ApplyForce(Vector3 force)
        {
            int numAgents = _agents.Count;
            for (int i = 0; i < numAgents; ++i)
            {
                Agent agent = _agents[i];
                agent.SetVel(force);
            }
        }

        private void Awake()
        {
            _agentPool = GetComponent<AgentPool>();
            _agents = new List<Agent>();
            onEvent = new AgentManagerEvent();
        }

        private void FixedUpdate()
        {
            UpdateOutsideAgents();
            UpdateFurthestAgent();
        }

        private void UpdateFurthestAgent()
        {
            int numAgents = _agents.Count;
            if (numAgents > 0)
            {
                // The leader is the ball furthest along world +Z, and a tie keeps the earlier one
                // in the list. With no balls, the last target is kept.
                Agent furthestAgent = _agents[0];
                for (int i = 1; i < numAgents; ++i)
                {
                    Agent agent = _agents[i];
                    if (agent.trans.position.z > furthestAgent.trans.position.z)
                    {
                        furthestAgent = agent;
                    }
                }
                _targetPosition = furthestAgent.trans.position;
            }
            // Each physics step covers a fraction of the gap equal to _agentTargetLerpSpeed times
            // the step, clamped at 1 by Lerp.
            _agentsTarget.position = Vector3.Lerp(_agentsTarget.position, _targetPosition, _agentTargetLerpSpeed * Time.fixedDeltaTime);
        }

        private void UpdateOutsideAgents()
        {
            int numAgents = _agents.Count;
            for (int i = 0; i < numAgents; ++i)
            {
                Agent agent = _agents[i];
                if (agent.trans.position.y < _worldBounds.min.y)
                {
                    // The event fires after the ball leaves the list, so numAgents already
                    // excludes it, and before the ball returns to the pool.
                    _agents.RemoveAt(i);

                    AgentManagerEventData data = new AgentManagerEventData(AgentManagerEventType.AgentRemoved, this, agent);
                    onEvent.Invoke(data);

                    _agentPool.AddToPool(agent);
                    --numAgents;
                    --i;
                }
            }
        }
    }
}
