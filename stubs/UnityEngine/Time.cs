// Stand-in for UnityEngine.Time (Unity engine): the clock StandIn.Engine.Tick advances; real time is the sum of the ticks' seconds.
using StandIn;

namespace UnityEngine
{
    public sealed class Time
    {
        // Inside FixedUpdate this is the fixed step, as in Unity.
        public static float deltaTime { get { return Engine.s_inFixed ? Engine.FixedDeltaTime : Engine.s_deltaTime; } }

        public static float time { get { return (float)Engine.s_time; } }

        public static float timeScale
        {
            get { return Engine.s_timeScale; }
            set { Engine.s_timeScale = value < 0f ? 0f : value; }
        }

        public static float realtimeSinceStartup { get { return (float)Engine.s_realtime; } }
    }
}
