/*
 * A pool of Particle behaviours, tagged with an inspector-set type that ParticlePoolManager uses
 * as its key.
 */
using UnityEngine;
using Talnofen.Utils;

namespace Game.Effects
{
    public class ParticlePool : BehaviourPool<Particle>
    {
        [SerializeField] private ParticleType _particleType;

        public ParticleType particleType
        {
            get { return _particleType; }
        }
    }
}
