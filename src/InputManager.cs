/*
 * Polls mouse button 0 each frame and publishes Down, Drag and Up events through onEvent, each
 * carrying this manager and the pointer position. onEvent is created in Awake, so listeners must
 * subscribe after that, as LevelManager does in Start. isPointerOverUI looks only at touches, not
 * the mouse, so listeners can skip presses that land on UI.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game {
	public class InputEvent : UnityEvent<InputEventData> {}

	public class InputManager : MonoBehaviour {
		public InputEvent onEvent { get; private set; }

		public bool isPointerOverUI {
			get {
				for (var i = 0; i < Input.touchCount; i++) {
					var touch = Input.GetTouch(i);
					if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
						return true;
					}
				}
				return false;
			}
		}

		private Vector3 _prevPos;

		private void Awake() {
			onEvent = new InputEvent();
			
			// Ignore multi-touch
			Input.multiTouchEnabled = false;
		}

		private void Update() {
			if (Input.GetMouseButtonDown(0)) {
				_prevPos = Input.mousePosition;
				var data = new InputEventData(InputEventType.Down, this, Input.mousePosition, 0, new Vector3());
				onEvent.Invoke(data);
			} else if (Input.GetMouseButton(0)) {
				var pos = Input.mousePosition;
				var delta = pos - _prevPos;
				// Frames without movement send no Drag and keep _prevPos, so the next Drag delta
				// covers all movement since the last reported position.
				if (delta.sqrMagnitude > Mathf.Epsilon) {
					var data = new InputEventData(InputEventType.Drag, this, pos, 0, delta);
					onEvent.Invoke(data);
					_prevPos = pos;
				}
			} else if (Input.GetMouseButtonUp(0)) {
				var data = new InputEventData(InputEventType.Up, this, Input.mousePosition, 0, new Vector3());
				onEvent.Invoke(data);
			}
		}
	}

}
