/*
 * Pooled base for effect particles. Init places the particle, sets its lifetime and parents it.
 * Update counts the life down each frame and clamps it at zero, and toRemove turns true once no
 * life is left.
 */
using UnityEngine;
using Talnofen.Utils;

namespace Game.Effects
{
    public abstract class Particle : PooledBehaviour
    {
        private float _life;

        public abstract ParticleType particleType { get; }
        public bool toRemove { get { return _life <= 0.0f; } }

        public void Init(Vector3 pos, float life, Transform parent)
        {
            trans.position = pos;
            _life = life;
            trans.parent = parent;
        }

        protected virtual void Update()
        {
            // The life is clamped at zero so that toRemove stays true and the value never goes
            // negative.
            _life -= Time.deltaTime;
            if(_life < 0.0f)
            {
                _life = 0.0f;
            }
        }
    }
}
