/*
 * Connects pointer input to the balls. It keeps one ForceController per live ball, adding and
 * removing them as AgentManager raises events. It forwards every pointer down, drag and up to all
 * controllers at once. Input is ignored until activated, and activation waits half a second of
 * unscaled time. The start and finish of each selection are raised through onEvent with the
 * pointer position. Init must run after Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Talnofen.Utils;

namespace Game.Agents.Forces
{
    /// <summary>
    /// A UnityEvent carrying a Data payload, with Type and Data nested inside.
    /// </summary>
    public class ForceManagerEvent : UnityEvent<ForceManagerEvent.Data>
    {
        public enum Type
        { 
            BeginForceSelection,
            FinishForceSelection
        }

        public struct Data
        {
            public Type eventType { get; private set; }
            public ForceManager sender { get; private set; }
            public Vector3 position { get; private set; }

            public Data(ForceManager sender, Type eventType, Vector3 position)
            {
                this.sender = sender;
                this.eventType = eventType;
                this.position = position;
            }
        }
    }

    [RequireComponent(typeof(ForceControllerPool))]
    public class ForceManager : MonoBehaviour
    {
        [SerializeField] private float _maxDistance;
        [SerializeField] private float _maxForce;

        private List<ForceController> _forceControllers;
        private ForceControllerPool _controllerPool;
        private InputManager _inputManager;
        /// <summary>
        /// Unscaled seconds left before input turns on.
        /// </summary>
        private float _activeDelay;
        private bool _isActive;

        public ForceManagerEvent onEvent { get; private set; }

        /// <summary>
        /// Write-only. Any assignment first turns input off and drops a pending delay, and
        /// assigning true then arms a 0.5 s delay, after which Update turns input on.
        /// </summary>
        public bool isActive
        {
            set
            {
                _isActive = false;
                _activeDelay = 0f;
                if (value)
                {
                    _activeDelay = 0.5f;
                }
            }
        }

        public void Init(InputManager inputManager, AgentManager agentManager)
        {
            inputManager.onEvent.AddListener(OnInputEvent);
            agentManager.onEvent.AddListener(OnAgentManagerEvent);

            // Starts inactive, so isActive must be set to true before any drag is handled.
            _isActive = false;

            // Balls created before this subscription raised no event seen here, so they get
            // controllers now.
            List<Agent> agents = agentManager.agents;
            int numAgents = agents.Count;
            for (int i = 0; i < numAgents; ++i)
            {
                AddForceController(agents[i]);
            }
        }

        private void Awake()
        {
            _forceControllers = new List<ForceController>();
            _controllerPool = GetComponent<ForceControllerPool>();
            onEvent = new ForceManagerEvent();
        }

        private void Update()
        {
            if (!_isActive && _activeDelay > 0f)
            {
                // Unscaled time keeps the delay running even when the time scale is zero.
                _activeDelay -= Time.unscaledDeltaTime;
                if (_activeDelay < 0f)
                {
                    _activeDelay = 0f;
                    // Only a negative remainder activates input, and the remainder is then reset
                    // to zero.
                    _isActive = true;
                }
            }
        }

        private void OnInputEvent(InputEventData data)
        {
            if (!_isActive)
                return;

            int numControllers = _forceControllers.Count;

            // A default payload that stays unused in the Drag case, which raises no event.
            ForceManagerEvent.Data evData = new ForceManagerEvent.Data();

            switch (data.eventType)
            {
                case InputEventType.Down:
                {
                    for (int i = 0; i < numControllers; ++i)
                    {
                        // Every ball shares the same gesture, so one drag aims and launches all of
                        // them together.
                        _forceControllers[i].Begin(data.position, _maxDistance, _maxForce);
                    }

                    evData = new ForceManagerEvent.Data(this, ForceManagerEvent.Type.BeginForceSelection, data.position);
                    onEvent.Invoke(evData);
                }
                break;

                case InputEventType.Drag:
                {
                    for (int i = 0; i < numControllers; ++i)
                    {
                        _forceControllers[i].UpdatePosition(data.position);
                    }
                }
                break;

                case InputEventType.Up:
                {
                    for (int i = 0; i < numControllers; ++i)
                    {
                        _forceControllers[i].EndAndApply();
                    }

                    evData = new ForceManagerEvent.Data(this, ForceManagerEvent.Type.FinishForceSelection, data.position);
                    onEvent.Invoke(evData);
                }
                break;
            }
        }

        private void OnAgentManagerEvent(AgentManagerEventData data)
        {
            switch (data.eventType)
            { 
                case AgentManagerEventType.AgentCreated:
                {
                    AddForceController(data.agent);
                }
                break;

                case AgentManagerEventType.AgentRemoved:
                {
                    RemoveForceController(data.agent);

                    // Once the last ball is gone, input stays off until isActive is set again.
                    if (data.sender.numAgents == 0)
                    {
                        _isActive = false;
                    }
                }
                break;
            }
        }

        #region HELPERS
        private void AddForceController(Agent agent)
        {
            ForceController controller = _controllerPool.GetNext();
            controller.targetAgent = agent;
            _forceControllers.Add(controller);
        }

        /// <summary>
        /// Removes only the first controller aimed at the agent and returns it to the pool.
        /// </summary>
        private void RemoveForceController(Agent agent)
        {
            int numControllers = _forceControllers.Count;
            for (int i = 0; i < numControllers; ++i)
            { 
                ForceController controller = _forceControllers[i];
                if (controller.targetAgent == agent)
                {
                    _forceControllers.RemoveAt(i);
                    _controllerPool.AddToPool(controller);
                    return;
                }
            }
        }
        #endregion
    }
}
