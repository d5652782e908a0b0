/*
 * Animates one confetti piece. Init gives it a random fully saturated hue, a spin, a target size
 * and its own gravity, and starts its scale at zero. Each frame, Update adds gravity and a random
 * jitter to the velocity, multiplies it by drag, then moves, spins and grows the piece toward its
 * target size. The base Particle handles position, parent and the life countdown. Init reads the
 * SpriteRenderer that Awake caches, so Awake must run first.
 */
using UnityEngine;
using Talnofen.Math;

namespace Game.Effects
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ConfettiParticle : Particle
    {
        [SerializeField]
        private float _drag;
        [SerializeField]
        private RangeF _rotationAmount;
        [SerializeField]
        private RangeF _size;
        [SerializeField]
        private RangeF _jitterAmount;

        private SpriteRenderer _rend;

        private Vector3 _rotation;
        private Vector3 _vel;
        private Vector3 _targetScale;
        private Vector3 _gravity;

        public override ParticleType particleType { get { return ParticleType.Confetti; } }

        public void Init(Vector3 pos, float life, Transform parent, Vector3 velocity,
            float gravity)
        {
            Init(pos, life, parent);
            var hue = Random.value;
            _rend.color = Color.HSVToRGB(hue, 1.0f, 1.0f);
            _vel = velocity;

            // The spin axis is a random direction, and its length is the sampled rotation amount
            // in degrees per second.
            _rotation = Random.onUnitSphere * _rotationAmount.random;
            if(Random.value < 0.5f)
            {
                _rotation *= -1.0f;
            }

            var size = _size.random;
            _targetScale = new Vector3(size, size, 1.0f);
            // The scale starts at zero so that the lerp in Update makes the piece pop in.
            trans.localScale = Vector3.zero;

            _gravity = new Vector3(0.0f, gravity, 0.0f);
        }

        private void Awake()
        {
            _rend = GetComponent<SpriteRenderer>();
            _vel = Vector3.zero;
        }

        protected override void Update()
        {
            base.Update();

            _vel += _gravity * Time.deltaTime;
            _vel += Random.onUnitSphere * _jitterAmount.random;
            // Drag is applied once per frame and does not use deltaTime. A drag of 0.98 removes 2%
            // of the velocity on every frame.
            _vel *= _drag;

            trans.position = trans.position + (_vel * Time.deltaTime);
            trans.Rotate(_rotation * Time.deltaTime);

            // A factor of deltaTime * 10 closes about a sixth of the remaining gap each frame at
            // 60 fps (10/60 ≈ 0.17), which eases the piece toward its target size.
            trans.localScale = Vector3.Lerp(trans.localScale, _targetScale, Time.deltaTime * 10.0f);
        }
    }
}
