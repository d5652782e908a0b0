/*
 * Shows one pooled marker where the player touches to begin a force selection and returns it when
 * the selection ends. Init subscribes to the force manager's events, and each begin event removes
 * any current marker before placing a new one.
 */
using Game.Agents.Forces;
using UnityEngine;

namespace Game.UI
{
    [RequireComponent(typeof(TouchMarkerPool))]
    public class TouchMarkerManager : MonoBehaviour
    {
        // Public functions -------------------
        public void Init(ForceManager forceManager)
        {
            // Each call adds another listener, so Init should run once per force manager.
            forceManager.onEvent.AddListener(OnAgentForceEvent);
        }

        // Unity LifeCycle -------------------
        private void Awake()
        {
            // The pool component sits on the same object, as the RequireComponent attribute
            // demands.
            _pool = GetComponent<TouchMarkerPool>();
        }

        // Private functions -------------------
        private void OnAgentForceEvent(ForceManagerEvent.Data data)
        {
            switch (data.eventType)
            {
                case ForceManagerEvent.Type.BeginForceSelection:
                    {
                        // Returning the old marker first keeps at most one on screen.
                        RemoveMarker();
                        _touchMarker = _pool.GetNext();
                        _touchMarker.Place(data.position);
                        break;
                    }
                case ForceManagerEvent.Type.FinishForceSelection:
                    {
                        RemoveMarker();
                        break;
                    }
                // Other force events leave the marker as it is.
                default:
                    {
                        break;
                    }
            }
        }

        private void RemoveMarker()
        {
            if (_touchMarker != null)
            {
                // Handing the marker back to the pool and clearing the field keeps it from being
                // returned twice.
                _pool.AddToPool(_touchMarker);
                _touchMarker = null;
            }
        }

        // Private fields -------------------
        private TouchMarkerPool _pool;
        private TouchMarker _touchMarker;
    }
}
