/*
 * Switches Unity's global time scale between 1 and a slowed bullet-time value. fixedDeltaTime
 * scales with it, so physics steps as often in real time. The default step is captured in Awake,
 * which must run before Reset.
 */
using UnityEngine;

namespace Game {

	public class TimeUtils : MonoBehaviour {
		public bool inBulletTime { get; private set; }

		[SerializeField()]
		private float _bulletTimeScale;

		private float _defaultFixedDeltaTime;

		public void Reset() {
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = _defaultFixedDeltaTime;
			inBulletTime = false;
		}

		public void BeginBulletTime () {
			Time.timeScale = _bulletTimeScale;
			// A scale of 0.2 with a 0.02 default step gives 0.004.
			Time.fixedDeltaTime = _defaultFixedDeltaTime * Time.timeScale;
			inBulletTime = true;
		}

		public void EndBulletTime() {
			Reset();
		}

		private void Awake() {
			_defaultFixedDeltaTime = Time.fixedDeltaTime;
		}

	}

}
