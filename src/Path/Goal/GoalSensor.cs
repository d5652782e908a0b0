/*
 * Logs each collision's layer and raises onCollision with this sensor and the other collider, so
 * listeners can tell which sensor was hit. The event exists only after Awake, so subscriptions
 * must come later.
 */
using UnityEngine;

namespace Game.Path.Goal
{
    [RequireComponent(typeof(Collider))]
    public class GoalSensor : MonoBehaviour
    {
        public GoalSensorEvent onCollision { get; private set; }

        private void Awake()
        {
            onCollision = new GoalSensorEvent();
        }

        private void OnCollisionEnter(Collision other)
        {
            Debug.Log("collision: " + other.gameObject.layer);
            onCollision.Invoke(this, other.collider);
        }
    }
}
