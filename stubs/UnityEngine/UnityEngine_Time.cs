// Stand-in for the Unity engine: Time, advanced by StandIn.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		static float fixedTime;

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// Advances only by the dt passed in, unlike Unity, where it reads the real clock.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		/// <summary>Runs the fixed steps due by now, with time and deltaTime as FixedUpdate sees them.</summary>
		internal static void RunFixedSteps(Action step)
		{
			float frameTime = time, frameDelta = deltaTime;
			while (fixedDeltaTime > 0f && fixedTime + fixedDeltaTime <= frameTime + 1e-5f)
			{
				fixedTime += fixedDeltaTime;
				time = fixedTime;
				deltaTime = fixedDeltaTime;
				step();
			}
			time = frameTime;
			deltaTime = frameDelta;
		}

		internal static void LevelLoaded() { timeSinceLevelLoad = 0f; }

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = fixedTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
