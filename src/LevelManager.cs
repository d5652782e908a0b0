/*
 * Runs one level as a state machine over LevelState. It picks the level from GameData, builds the
 * path, obstacles and first agent, and wires listeners to input, ads, menus and the other
 * managers. It then moves between MainMenu, Playing, ReviveMenu, Win, Lose and ShowingInterstitial
 * as their events arrive. SetState does the UI and camera work for each entry, and
 * ShowAnotherLevel rebuilds a level in place from the main menu. Continuing after a win or a loss
 * instead reloads the active scene, and Start then reads the result that GameData recorded.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Game.Cam;
using Game.Effects;
using Game.Graphics;
using Game.Path;
using Game.Path.Goal;
using Game.Path.Obstacles;
using Game.Agents;
using Game.Agents.Forces;
using Game.Services;
using Game.UI;

namespace Game {

	[RequireComponent(typeof(RewardGoals))]
	public class LevelManager : MonoBehaviour {

		// Managers

		[Header("Managers")]

		[SerializeField()]
		private GameCamera _gameCam = null;

		[SerializeField()]
		private InputManager _inputManager = null;

		[SerializeField()]
		private TimeUtils _timeUtils = null;

		[SerializeField()]
		private MaterialsManager _materialsManager = null;


		// Level
		[Header("Level")]

		[SerializeField()]
		private PathDifficulty _pathDifficulty = null;

		[SerializeField()]
		private PathManager _pathManager = null;

		[SerializeField()]
		private AgentManager _agentManager = null;

		[SerializeField()]
		private ForceManager _forceManager = null;

		[SerializeField()]
		private ObstacleManager _obstacleManager = null;


		// Effects
		[Header("Effects")]

		[SerializeField()]
		private ParticleManager _particleManager = null;


		// UI
		[Header("UI")]

		[SerializeField()]
		private MainMenu _mainMenu = null;

		[SerializeField()]
		private LevelUI _levelUI = null;

		[SerializeField()]
		private GameWinUI _gameWinUI = null;

		[SerializeField()]
		private GameLoseUI _gameLoseUI = null;

		[SerializeField()]
		private ReviveMenu _reviveMenu = null;


		// Services
		[Header("Services")]

		[SerializeField()]
		private AdManager _adManager = null;


		// Debug
		[Header("Debug")]

		[SerializeField()]
		private bool _resetData = false;

		[SerializeField()]
		private bool _overrideLevel = false;

		[SerializeField()]
		private int _overrideLevelNumber = 0;



		private LevelState _state;
		private int _currentLevel;
		private float _progress;
		private float _iniDistToGoal;
		private Vector3 _goalPos;
		private RewardGoals _rewardGoals;
		private int _numStrokes;
		private bool _didRevive;
		private Vector3 _lastAgentSafePosition;



		/// <summary>
		/// Reset runs before Init, so the first Init of a session reads the reset highest level of
		/// 1.
		/// </summary>
		private void Awake() {
			if (_resetData) {
				GameData.Reset();
				_resetData = false;
			}

			// Make sure game data is initialized
			if (GameData.inited == false) {
				GameData.Init();
			}

			_state = LevelState.Undef;
			_rewardGoals = GetComponent<RewardGoals>();
		}

		/// <summary>
		/// The level is chosen from the previous result. On first play it is the highest unlocked
		/// level, after a win the next one, and after a loss the same one. For example, winning
		/// level 4 reloads the scene with prevPlayedLevel 4 and didWinPrevLevel true, giving level
		/// 5.
		/// </summary>
		private void Start() {
			if (GameData.firstPlay == true) {
				_currentLevel = GameData.highestLevel;
			} else if (GameData.didWinPrevLevel == true) {
				_currentLevel = GameData.prevPlayedLevel + 1;
			} else {
				_currentLevel = GameData.prevPlayedLevel;
			}



			// Debug
			if (_overrideLevel == true) {
				_currentLevel = _overrideLevelNumber;
			}



			_inputManager.onEvent.AddListener(OnInputEvent);
			_adManager.onEvent.AddListener(OnAdManagerEvent);

			// Force the random calls to be the same at the beginning of a level
			var originalState = UnityEngine.Random.state;
			UnityEngine.Random.InitState(_currentLevel * 10);

			ColorScheme.Init();
			_materialsManager.Init();

			_gameCam.Init();

			// This is -1 when no best stroke count is saved for the level.
			var numStrokesLevel = GameData.GetBestStrokesForLevel(_currentLevel);

			_mainMenu.Init(_currentLevel, false, numStrokesLevel, _rewardGoals);
			_mainMenu.onEvent.AddListener(OnMainMenuEvent);

			_levelUI.Init(_currentLevel, _forceManager);
			_levelUI.onHomeButtonClick.AddListener(OnHomeButtonClick);

			_gameWinUI.Init();
			_gameWinUI.onHomeButtonClick.AddListener(OnHomeButtonClick);

			_gameLoseUI.Init();
			_gameLoseUI.onHomeButtonClick.AddListener(OnHomeButtonClick);

			_reviveMenu.Init();
			_reviveMenu.CloseImmediate();
			_reviveMenu.onPlayVideoSelected.AddListener(OnReviveSelected);
			_reviveMenu.onSkipVideoSelected.AddListener(OnReviveCanceled);
			
			_pathDifficulty.Init(_currentLevel);
			_pathManager.Init(new Vector3(), _currentLevel, _pathDifficulty);
			_pathManager.colliders.goalSensor.onCollision.AddListener(OnGoalCollision);

			_obstacleManager.Init(_currentLevel, _pathManager.segments, _pathDifficulty);

			_agentManager.CreateFirstAgent(new Vector3(0, 0, 0), _pathManager.bounds);
			_agentManager.onEvent.AddListener(OnAgentManagerEvent);

			_forceManager.Init(_inputManager, _agentManager);
			_forceManager.onEvent.AddListener(OnForceManagerEvent);

			_timeUtils.Reset();

			// _state is still Undef here, so SetState always runs its entry work. First play opens
			// on the menu with the whole track in view, while a reload after a result starts
			// playing at once.
			if (GameData.firstPlay == true) {
				_gameCam.ShowTrackImmediate(_pathManager.bounds);
				SetState(LevelState.MainMenu);
			} else {
				SetState(LevelState.Playing);
			}

			UnityEngine.Random.state = originalState;
		}

		/// <summary>
		/// Progress is 1 minus the first agent's distance to the goal as a fraction of the initial
		/// distance, clamped. With _iniDistToGoal 20 and a distance of 5, progress is 0.75.
		/// </summary>
		private void Update() {
			switch (_state) {
				case LevelState.Playing: {
					if (_agentManager.agents.Count > 0) {
						var dist = (_agentManager.agents[0].trans.position - _goalPos).magnitude;
						_progress = 1.0f - Mathf.Clamp01(dist / _iniDistToGoal);
						_levelUI.levelProgress = _progress;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Losing the last agent ends bullet time and offers one revive from that agent's last safe
		/// position. _didRevive is set on entering ReviveMenu, so a second loss goes straight to
		/// Lose.
		/// </summary>
		private void OnAgentManagerEvent(AgentManagerEventData data) {
			switch (data.eventType) {
				case AgentManagerEventType.AgentRemoved: {
					if (_agentManager.agents.Count == 0) {
						// Lose
						if (_timeUtils.inBulletTime == true) {
							_timeUtils.EndBulletTime();
						}
						if (_didRevive == false) {
							_lastAgentSafePosition = data.agent.lastSafePosition;
							SetState(LevelState.ReviveMenu);
						} else {
							SetState(LevelState.Lose);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Bullet time lasts while a force is being selected. Each finished selection counts as one
		/// stroke, and the stroke total drives best-stroke saving and the win rewards.
		/// </summary>
		private void OnForceManagerEvent(ForceManagerEvent.Data data) {
			switch (data.eventType) {
				case ForceManagerEvent.Type.BeginForceSelection: {
					_timeUtils.BeginBulletTime();
					break;
				}
				case ForceManagerEvent.Type.FinishForceSelection: {
					_timeUtils.EndBulletTime();
					_numStrokes += 1;
					break;
				}
			}
		}

		/// <summary>
		/// Only colliders with an Agent component count. Progress is set to 1 outright because the
		/// distance-based value may fall short of it.
		/// </summary>
		private void OnGoalCollision(GoalSensor sensor, Collider other) {
			var agent = other.GetComponent<Agent>();
			if (agent != null) {
				_progress = 1.0f;
				SetState(LevelState.Win);

				_particleManager.BeginConfetti(agent.trans.position);
			}
		}

		/// <summary>
		/// Presses over UI are ignored, so a button tap does not also start or continue play.
		/// </summary>
		private void OnInputEvent(InputEventData data) {
			switch (_state) {
				case LevelState.MainMenu: {
					if (data.eventType == InputEventType.Down && !_inputManager.isPointerOverUI) {
						SetState(LevelState.Playing);
					}
					break;
				}
				case LevelState.Win:
				case LevelState.Lose: {
					if (data.eventType == InputEventType.Down && !_inputManager.isPointerOverUI) {
						if (_adManager.ShouldShowAd(AdType.Interstitial)) {
							// _state is set directly because SetState has no entry work for this
							// state. OnAdManagerEvent reloads the scene once the interstitial
							// closes or fails.
							_state = LevelState.ShowingInterstitial;
							_adManager.Show(AdType.Interstitial);
							if (_adManager.supportsAds == false) {
								_adManager.SimulateAdFinished(AdType.Interstitial);
							}
						} else {
							SceneManager.LoadScene(SceneManager.GetActiveScene().name);
						}
					}
					break;
				}
			}
		}

		private void OnHomeButtonClick(UIButton sender) {
			SetState(LevelState.MainMenu);
		}

		/// <summary>
		/// Entry work for a state depends on the state being left. Setting the same state again
		/// does nothing, so entry work never repeats back to back.
		/// </summary>
		private void SetState(LevelState newState) {
			if (_state == newState) { return; }
			var prevState = _state;
			_state = newState;
			switch (_state) {
				// From Lose, Win or Playing the panels animate and the current level is rebuilt
				// fresh. _state is already MainMenu at this point, so ShowAnotherLevel also
				// refreshes the menu and camera. The default branch is the first entry from Start,
				// where the level is already built.
				case LevelState.MainMenu: {
					switch (prevState) {
						case LevelState.Lose: {
							_gameLoseUI.Close();
							_mainMenu.Open();
							ShowAnotherLevel(_currentLevel);
							break;
						}
						case LevelState.Win: {
							_gameWinUI.Close();
							_mainMenu.Open();
							ShowAnotherLevel(_currentLevel);
							_particleManager.EndConfetti();
							break;
						}
						case LevelState.Playing: {
							_levelUI.Close();
							_mainMenu.Open();
							ShowAnotherLevel(_currentLevel);
							break;
						}
						default: {
							_mainMenu.OpenImmediate();
							_levelUI.CloseImmediate();
							break;
						}
					}
					break;
				}
				case LevelState.Playing: {
					// While firstPlay is true, play starts from the main menu with animated
					// panels. A return from ReviveMenu keeps the stroke count. Any other entry
					// snaps the panels and zeroes the strokes.
					if (GameData.firstPlay == true) {
						_mainMenu.Close();
						_levelUI.Open();
					} else if (prevState == LevelState.ReviveMenu) {
						_reviveMenu.Close();
						_levelUI.Open();
					} else {
						_mainMenu.CloseImmediate();
						_levelUI.OpenImmediate();
						_numStrokes = 0;
					}

					_gameCam.FollowTarget(_agentManager.agentsTarget);

					_forceManager.isActive = true;

					// The distance is measured again on every entry, so after a revive the bar
					// restarts from the new agent. The 0.5 reduction makes progress reach 1 just
					// before the goal's centre: starting 20.5 units away gives 20.
					var agentPos = _agentManager.agents[0].trans.position;
					_goalPos = _pathManager.colliders.goalSensor.transform.position;
					_iniDistToGoal = (_goalPos - agentPos).magnitude - 0.5f;

					break;
				}
				// GameData.OnWin saves a lower stroke count and unlocks the next level, and Start
				// reads both after the scene reloads.
				case LevelState.Win: {
					SetupGameOver();
					_gameWinUI.Open(_currentLevel, _numStrokes, _rewardGoals);
					GameData.OnWin(_currentLevel, _numStrokes);
					break;
				}
				case LevelState.Lose: {
					SetupGameOver();
					if (prevState == LevelState.ReviveMenu) {
						_reviveMenu.Close();
					}
					_gameLoseUI.Open(_progress, _currentLevel);
					GameData.OnLose(_currentLevel);
					break;
				}
				// The single revive is used up on entering this menu, not on accepting, so
				// declining or a failed ad still counts.
				case LevelState.ReviveMenu: {
					_levelUI.Close();
					_reviveMenu.Open();
					_didRevive = true;
					break;
				}
			}
		}

		private void SetupGameOver() {
			_forceManager.isActive = false;
			_levelUI.Close();
		}

		/// <summary>
		/// Rebuilds the path, obstacles and agents for the given level in place, with the same
		/// seeding as Start, so the layout matches a fresh load of that level. The goal listener is
		/// added again on the goal sensor of the newly initialised path. Menu, level UI and camera
		/// refresh only in MainMenu. canGoBack is true when the level is below the highest
		/// unlocked, as with level 2 when the highest is 5.
		/// </summary>
		private void ShowAnotherLevel(int level) {
			// Force the random calls to be the same at the beginning of a level
			var originalState = UnityEngine.Random.state;
			UnityEngine.Random.InitState(level * 10);

			_currentLevel = level;
			_numStrokes = 0;
			_didRevive = false;

			ColorScheme.Reset();
			_materialsManager.Reset();

			_pathDifficulty.Reset(_currentLevel);
			_pathManager.DestroyCurrentPath();
			_pathManager.Init(new Vector3(), _currentLevel, _pathDifficulty);
			_pathManager.colliders.goalSensor.onCollision.AddListener(OnGoalCollision);

			_obstacleManager.Reset(level, _pathManager.segments, _pathDifficulty);

			_agentManager.Reset(new Vector3(), _pathManager.bounds);
			
			if (_state == LevelState.MainMenu) {
				var canGoBack = _currentLevel < GameData.highestLevel;
				var numStrokesLevel = GameData.GetBestStrokesForLevel(level);
				_mainMenu.Reset(_currentLevel, canGoBack, numStrokesLevel, _rewardGoals);
				_levelUI.Reset(_currentLevel);
				_gameCam.ShowTrack(_pathManager.bounds);
			}

			UnityEngine.Random.state = originalState;
		}

		/// <summary>
		/// Each step rebuilds the level one number down or up and clears its strokes and revive.
		/// </summary>
		private void OnMainMenuEvent(MainMenuEvent.Data data) {
			switch (data.eventType) {
				case MainMenuEvent.Type.PrevLevelSelected: {
					ShowAnotherLevel(_currentLevel - 1);
					break;
				}
				case MainMenuEvent.Type.NextLevelSelected: {
					ShowAnotherLevel(_currentLevel + 1);
					break;
				}
			}
		}

		/// <summary>
		/// Accepting shows a rewarded ad if one is allowed, and otherwise ends in Lose. The revive
		/// itself happens only when AdFinished arrives in OnAdManagerEvent.
		/// </summary>
		private void OnReviveSelected(ReviveMenu sender) {
			if (_state == LevelState.ReviveMenu) {
				_reviveMenu.Close();
				if (_adManager.ShouldShowAd(AdType.Rewarded) == false) {
					SetState(LevelState.Lose);
					return;
				}
				_adManager.Show(AdType.Rewarded);
				if (_adManager.supportsAds == false) {
					_adManager.SimulateAdCanceled(AdType.Rewarded);
				}
			}
		}

		private void OnReviveCanceled(ReviveMenu sender) {
			if (_state == LevelState.ReviveMenu) {
				_reviveMenu.Close();
				SetState(LevelState.Lose);
			}
		}

		/// <summary>
		/// Events are matched on both ad type and current state, so any other pairing is ignored. A
		/// closed or failed interstitial reloads the scene, and a closed or failed rewarded ad ends
		/// in Lose. A finished rewarded ad spawns an agent at the saved safe position and resumes
		/// play.
		/// </summary>
		private void OnAdManagerEvent(AdManagerEventData data) {
			switch (data.eventType) {
				case AdManagerEventType.AdClosed:
				case AdManagerEventType.AdFailed: {
					if (data.adType == AdType.Interstitial && _state == LevelState.ShowingInterstitial) {
						SceneManager.LoadScene(SceneManager.GetActiveScene().name);
						return;
					} else if (data.adType == AdType.Rewarded && _state == LevelState.ReviveMenu) {
						SetState(LevelState.Lose);
						return;
					}
					break;
				}
				case AdManagerEventType.AdFinished: {
					if (_state == LevelState.ReviveMenu && data.adType == AdType.Rewarded) {
						// Create another agent at the last known safe position
						_agentManager.CreateAgent(_lastAgentSafePosition);
						SetState(LevelState.Playing);
					}
					break;
				}
			}
		}
	}

}
