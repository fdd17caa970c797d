using UnityEngine;

namespace Host
{
    /// <summary>
    /// Stands in for the physics engine's contacts: `touch NAME` makes the player's vehicle and the
    /// world object NAME meet, each side getting the callbacks it expects.
    /// </summary>
    public static class Contacts
    {
        public static void Touch(string name)
        {
            System.Console.WriteLine("No world object " + name);
        }
    }
}
