/*
 * Turns a spawn rate per second into whole confetti particles while it is active. Begin stores the
 * center and the properties. Each Update accumulates fractional spawns in _spawnCounter, then
 * takes that many particles from the pool, initializes them and adds them to the caller's list. An
 * optional finite duration turns the spawner off once it has counted down.
 */
using System.Collections.Generic;
using UnityEngine;
using Talnofen.Math;

namespace Game.Effects
{
    public class ConfettiSpawner
    {
        /// <summary>
        /// This flag is cleared by End, by an expired duration, or when Update finds no properties.
        /// </summary>
        public bool active;

        private bool _hasDuration;
        private float _duration;
        private float _spawnCounter;
        private Vector3 _center;
        private ConfettiSpawnProperties _properties;

        public void Begin(Vector3 center, ConfettiSpawnProperties properties)
        {
            _properties = properties;
            _center = center;
            active = true;
        }

        public void End()
        {
            active = false;
        }

        /// <summary>
        /// Update counts this down only while the spawner is active. The first update that takes it
        /// below zero stops the spawner without spawning anything.
        /// </summary>
        public void SetFiniteDuration(float duration)
        {
            _hasDuration = true;
            _duration = duration;
        }

        public void Update(float delta, ParticlePoolManager poolManager, Transform parent, List<Particle> particles)
        {
            if (active == false)
            {
                return;
            }

            if (_hasDuration)
            {
                _duration -= delta;
                if (_duration < 0.0f)
                {
                    _duration = 0.0f;
                    active = false;
                    return;
                }
            }

            if (_properties == null)
            {
                active = false;
                return;
            }

            // Fractions carry over between calls. For example, with spawnAmount 30 and delta 0.05
            // the counter gains 1.5, so one particle spawns and 0.5 remains. Because the test is a
            // strict >, a counter of exactly 1.0 waits for the next call.
            _spawnCounter += delta * _properties.spawnAmount;
            if (_spawnCounter > 1.0f)
            {
                var count = (int)_spawnCounter;
                for (int i = 0; i < count; i++)
                {
                    var p = poolManager.GetNext(ParticleType.Confetti) as ConfettiParticle;
                    // onUnitSphere returns points on the surface of the sphere, so pieces appear
                    // on a shell of the given radius around the center.
                    var pos = _center + (Random.onUnitSphere * _properties.radius);
                    var life = _properties.randomLife;
                    var vel = GetRandomVel();
                    p.Init(pos, life, parent, vel, _properties.gravity);
                    particles.Add(p);
                }
                _spawnCounter -= count;
            }
        }

        private Vector3 GetRandomVel()
        {
            if(_properties == null)
            {
                return Vector3.zero;
            }

            // The sideways speed is spread in a random horizontal direction, and the upward speed
            // goes straight into y.
            var a = Angle.randomCircle;
            var up = _properties.randomUpVel;
            var side = _properties.randomSideVel;
            var x = a.cosine * side;
            var z = a.sine * side;

            return new Vector3(x, up, z);
        }
    }
}
