/*
 * Inspector entry for one path modifier: its type, the level from which it may appear, and an
 * on/off switch. ModifiersManager offers the type only when both the level and the switch allow
 * it.
 */
using UnityEngine;
using System;

namespace Game.Path.Modifiers
{
    [Serializable]
    public struct ModifierProperties
    {
        [SerializeField]
        private int _minLevel;
        [SerializeField]
        private ModifierType _modifierType;
        [SerializeField]
        private bool _active;

        public int minLevel { get { return _minLevel; } }
        public ModifierType modifierType { get { return _modifierType; } }
        public bool active { get { return _active; } }
    }
}
