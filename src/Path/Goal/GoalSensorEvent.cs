/*
 * UnityEvent that carries the sensor that was hit and the collider that hit it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Path.Goal
{
    public class GoalSensorEvent : UnityEvent<GoalSensor, Collider>
    {
    }
}
