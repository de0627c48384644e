namespace LHToolkit.Misc
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The tools the activator carries. LHContainer checks it for a lock's required tool, and the
    /// lock uses one up when it is opened.
    /// </summary>
    public class LHInventory : MonoBehaviour
    {
        public LHInventory.Slot[] inventory;

        [Serializable]
        public class Slot
        {
            public string tool;
            public int count;
        }
    }
}
