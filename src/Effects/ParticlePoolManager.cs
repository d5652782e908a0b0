/*
 * Routes particle requests to the ParticlePool components on the same GameObject, keyed by each
 * pool's particle type. Awake builds the map, so GetNext and Remove need it to have run. Two pools
 * with the same type make Dictionary.Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Effects
{
    [RequireComponent(typeof(ParticlePool))]
    public class ParticlePoolManager : MonoBehaviour
    {
        private Dictionary<ParticleType, ParticlePool> _typeToPool;
        private ParticlePool[] _pools;

        public Particle GetNext(ParticleType particleType)
        {
            if (_typeToPool.ContainsKey(particleType))
            {
                return _typeToPool[particleType].GetNext();
            }

            // A type with no pool yields null, so callers must check the result.
            return null;
        }

        public void Remove(Particle particle)
        {
            if (_typeToPool.ContainsKey(particle.particleType))
            {
                _typeToPool[particle.particleType].AddToPool(particle);
            }
            else
            {
                // A particle whose type has no pool is destroyed instead of being kept.
                Destroy(particle.gameObject);
            }
        }

        private void Awake()
        {
            _typeToPool = new Dictionary<ParticleType, ParticlePool>();
            _pools = GetComponents<ParticlePool>();

            int numPools = _pools.Length;
            for (int i = 0; i < numPools; ++i)
            {
                ParticlePool pool = _pools[i];
                _typeToPool.Add(pool.particleType, pool);
            }
        }
    }
}
