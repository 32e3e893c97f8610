// Stands in for Unity's Time: the frame clock advanced by the loop (time, deltaTime, frameCount) and real time
// (realtimeSinceStartup, measured with a stopwatch so that real network waits are timed in real seconds).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		internal static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		// A new start of the app (as a new process has them): the clocks from zero, at normal speed.
		internal static void Reset() {
			time = deltaTime = 0; frameCount = 0; timeScale = 1f;
			clock.Restart();
		}

		internal static void Advance(float step) {
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}
}
