/*
 * Decides which path modifiers a level may use and how many. Init collects the active types whose
 * minimum level is reached and computes numModifiers. GetModifier returns None when nothing is
 * available or the difficulty's probability test fails, and otherwise returns a uniformly random
 * available type. Awake must create the list before Init runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Talnofen.Math;

namespace Game.Path.Modifiers
{
    public class ModifiersManager : MonoBehaviour
    {
        [SerializeField]
        private ModifierProperties[] _modifierProperties;
        [SerializeField]
        private Probability _modifierProbability;
        [SerializeField]
        private int _numLevelsToIncreaseNumModifiers;
        [SerializeField]
        private int _baseNumModifiers;

        public int numModifiers { get; private set; }

        private List<ModifierType> _availableModifiers;
        private PathDifficulty _pathDifficulty;

        public void Init(int level, PathDifficulty pathDifficulty)
        {
            _availableModifiers.Clear();
            for(int i = 0; i < _modifierProperties.Length; i++)
            {
                var props = _modifierProperties[i];
                if(level >= props.minLevel && props.active)
                {
                    _availableModifiers.Add(props.modifierType);
                }
            }

            // This uses integer division. For example, a base of 1, a step of 3 and level 7 give 1
            // + 2 = 3.
            numModifiers = _baseNumModifiers + level / _numLevelsToIncreaseNumModifiers;
            _pathDifficulty = pathDifficulty;
        }

        public ModifierType GetModifier()
        {
            if(_availableModifiers.Count == 0)
            {
                return ModifierType.None;
            }

            if(_pathDifficulty.modifierProbability.Test() == false)
            {
                return ModifierType.None;
            }

            // The integer Random.Range excludes its upper bound, so every index from 0 to Count -
            // 1 can be chosen.
            var index = Random.Range(0, _availableModifiers.Count);
            return _availableModifiers[index];
        }


        private void Awake()
        {
            _availableModifiers = new List<ModifierType>();
        }
    }
}
