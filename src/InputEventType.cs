/*
 * Kinds of pointer event that InputEventData carries: down, drag and up.
 */
namespace Game {

	public enum InputEventType {
		Down,
		Drag,
		Up
	}

}
