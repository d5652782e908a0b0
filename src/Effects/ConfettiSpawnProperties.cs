/*
 * Inspector settings for a confetti burst: the spawn rate per second, the spawn radius and the
 * gravity, plus ranges for each particle's life and its upward and sideways speed. The random
 * properties return a fresh sample on every read.
 */
using UnityEngine;
using System;
using Talnofen.Math;

namespace Game.Effects
{
    [Serializable]
    public class ConfettiSpawnProperties
    {
        [SerializeField]
        private float _spawnAmount;
        [SerializeField]
        private float _radius;
        [SerializeField]
        private float _gravity;
        [SerializeField]
        private RangeF _life;
        [SerializeField]
        private RangeF _upVel;
        [SerializeField]
        private RangeF _sideVel;

        public float spawnAmount { get { return _spawnAmount; } }
        public float radius { get { return _radius; } }
        public float gravity { get { return _gravity; } }

        /// <summary>
        /// Each read samples the range again, so two reads give two different values.
        /// </summary>
        public float randomLife { get { return _life.random; } }
        public float randomUpVel { get { return _upVel.random; } }
        public float randomSideVel { get { return _sideVel.random; } }
    }
}
