/*
 * Runs the pooled confetti bursts. Two spawners start together: one at the given center and one 15
 * units above it. Each frame, particles flagged toRemove first go back to the pool manager and
 * leave the shared list. Then every active spawner is stepped with the frame delta, the pool
 * manager, this transform and that list. Awake creates the spawners, so BeginConfetti must not be
 * called before it.
 */
using System.Collections.Generic;
using UnityEngine;
using Talnofen.Math;
using Talnofen.Utils;

namespace Game.Effects
{
    public class ParticleManager : MonoBehaviour
    {
        [SerializeField] private ParticlePoolManager _poolManager;

        [Header("Conffeti properties")]
        [SerializeField] private RangeF _confettiLife;
        [SerializeField] private RangeF _confettiUpVel;
        [SerializeField] private float _confettiSpawnAmount;
        [SerializeField] private float _confettiSpawnRadius;
        [SerializeField] private float _confettiGravity;
        [SerializeField] private ConfettiSpawnProperties _mainConfettiProperties;
        [SerializeField] private ConfettiSpawnProperties _holeConfettiProperties;

        /// <summary>
        /// This list is handed to every active spawner each frame, and Update returns its flagged
        /// entries to the pool.
        /// </summary>
        private List<Particle> _particles;
        private Transform _trans;

        private ConfettiSpawner _mainConfettiSpawner;
        private ConfettiSpawner _holeConfettiSpawner;
        /// <summary>
        /// Holds the main spawner first and the hole spawner second, so EndConfetti and Update can
        /// loop over both alike.
        /// </summary>
        private ConfettiSpawner[] _confettiSpawners;

        public void BeginConfetti(Vector3 center)
        {
            _holeConfettiSpawner.Begin(center, _holeConfettiProperties);
            // The main burst starts 15 units above the center on world Y, and the hole burst
            // starts at the center itself.
            _mainConfettiSpawner.Begin(center + new Vector3(0f, 15f, 0f), _mainConfettiProperties);
        }

        public void EndConfetti()
        {
            int numSpawners = _confettiSpawners.Length;
            for (int i = 0; i < numSpawners; ++i)
            {
                // This only clears the flag. Particles already in the list stay there and are
                // still cleaned up once they are flagged.
                _confettiSpawners[i].active = false;
            }
        }

        private void Awake()
        {
            _particles = new List<Particle>();
            _trans = transform;
            _mainConfettiSpawner = new ConfettiSpawner();
            _holeConfettiSpawner = new ConfettiSpawner();
            _confettiSpawners = new ConfettiSpawner[2];
            _confettiSpawners[0] = _mainConfettiSpawner;
            _confettiSpawners[1] = _holeConfettiSpawner;
        }

        private void Update()
        {
            int numParticles = _particles.Count;

            // Process particle cleaning
            for (int i = 0; i < numParticles; ++i)
            {
                Particle p = _particles[i];

                // Entries are removed in place, and the cached count is decremented so the loop
                // bound follows the shrinking list.
                if (p.toRemove)
                {
                    _poolManager.Remove(p);
                    _particles.RemoveAt(i);
                    --numParticles;
                    --i;
                }
            }

            float delta = Time.deltaTime;

            int numConfettiSpawners = _confettiSpawners.Length;
            for (int i = 0; i < numConfettiSpawners; ++i)
            {
                ConfettiSpawner spawner = _confettiSpawners[i];
                if (spawner.active)
                {
                    spawner.Update(delta, _poolManager, _trans, _particles);
                }
            }
        }
    }
}
