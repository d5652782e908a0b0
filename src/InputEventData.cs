using UnityEngine;

namespace Game {

	/// <summary>
	/// The payload of InputManager.onEvent: a pointer down, drag or up at a screen position.
	/// </summary>
	public struct InputEventData {
		public InputEventType eventType { get; private set; }
		public InputManager sender { get; private set; }
		public Vector3 position { get; private set; }
		public int pointerId { get; private set; }
		public Vector3 delta { get; private set; }

		public InputEventData(InputEventType eventType, InputManager sender, Vector3 position, int pointerId, Vector3 delta) {
			this.eventType = eventType;
			this.sender = sender;
			this.position = position;
			this.pointerId = pointerId;
			this.delta = delta;
		}
	}

}
