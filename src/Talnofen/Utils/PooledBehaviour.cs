using UnityEngine;

namespace Talnofen.Utils
{
    /// <summary>
    /// A behaviour handed out by a BehaviourPool. Subclasses keep their own Awake, so nothing here
    /// rests on one.
    /// </summary>
    public class PooledBehaviour : MonoBehaviour
    {
        public Transform trans { get { return transform; } }
    }
}
