/*
 * Maps each reward tier to the most strokes allowed to earn it, built from the inspector's goal
 * list in Awake. GetRewardForNumStrokes checks the tiers from best to worst and returns the first
 * whose limit the count does not exceed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game {

	public class RewardGoals : MonoBehaviour {
		[Serializable]
		public class Goal {
			[SerializeField()]
			private RewardType _rewardType;

			[SerializeField()]
			private int _numPlays;

			public RewardType rewardType {
				get { return _rewardType; }
			}

			public int numPlays {
				get { return _numPlays; }
			}
		}

		[SerializeField()]
		private Goal[] _goals;

		private Dictionary<RewardType, Goal> _typeToGoal;

		public Goal GetGoal(RewardType rewardType) {
			if (!_typeToGoal.ContainsKey(rewardType)) {
				return null;
			}
			return _typeToGoal[rewardType];
		}

		/// <summary>
		/// A count of zero or less earns nothing. With limits 3, 5 and 8, four strokes give
		/// TwoStars and nine give None.
		/// </summary>
		public RewardType GetRewardForNumStrokes(int numPlays) {
			if (numPlays <= 0) {
				return RewardType.None;
			}
			if (AchievedGoal(numPlays, RewardType.ThreeStars)) {
				return RewardType.ThreeStars;
			} else if (AchievedGoal(numPlays, RewardType.TwoStars)) {
				return RewardType.TwoStars;
			} else if (AchievedGoal(numPlays, RewardType.OneStar)) {
				return RewardType.OneStar;
			}
			return RewardType.None;
		}

		private void Awake() {
			_typeToGoal = new Dictionary<RewardType, Goal>();
			for (var i = 0; i < _goals.Length; i++) {
				var goal = _goals[i];
				// Add throws on a repeated reward type. AchievedGoal's indexer also needs
				// ThreeStars, TwoStars and OneStar all present.
				_typeToGoal.Add(goal.rewardType, goal);
			}
		}

		private bool AchievedGoal(int numPlays, RewardType rewardType) {
			return numPlays <= _typeToGoal[rewardType].numPlays;
		}

	}

}
