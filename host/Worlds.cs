using UnityEngine;

namespace Host
{
    /// <summary>
    /// A world scene: its WorldController with the stages of the world.
    /// </summary>
    public static class Worlds
    {
        public static void Build(WorldType world)
        {
            Wiring.Make<WorldController>("WorldController");
        }
    }
}
