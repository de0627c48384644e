using UnityEngine;

namespace mManagers
{
    public class mHeadshotManager : MonoBehaviour
    {
        /// <summary>Headshots in this mission, raised by the weapons on each one.</summary>
        public static int headCount;
    }
}
