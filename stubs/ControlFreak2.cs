// Stand-in for the ControlFreak2 input package: CF2Input hands on to the engine's Input.
using UnityEngine;

namespace ControlFreak2 {
	public static class CF2Input {
		public static bool GetKeyUp(KeyCode key) { return Input.GetKeyUp(key); }
		public static bool GetMouseButtonUp(int button) { return Input.GetMouseButtonUp(button); }
	}
}
