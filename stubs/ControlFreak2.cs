// Stand-in for the ControlFreak2 input asset: CF2Input reads the engine stand-in's Input.
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
		public static bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);
		public static float GetAxis(string axisName) => Input.GetAxis(axisName);
	}
}
