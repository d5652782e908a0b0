/*
 * Keeps a light at a fixed offset from its agent and colors it. FixedUpdate reads the agent, so
 * Init must provide one before the first physics step.
 */
using UnityEngine;

namespace Game.Agents
{
    [RequireComponent(typeof(Light))]
    public class AgentLight : MonoBehaviour
    {
        [SerializeField] private Vector3 _offset;

        private Transform _trans;
        private Agent _agent;
        private Light _light;

        public void Init(Agent agent, Color color)
        {
            _agent = agent;
            _light.color = color;
        }

        private void Awake()
        {
            _trans = transform;
            _light = GetComponent<Light>();
        }

        private void FixedUpdate()
        {
            _trans.position = _agent.trans.position + _offset;
        }
    }
}
