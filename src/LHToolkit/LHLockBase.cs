namespace LHToolkit
{
    using LHToolkit.Misc;
    using UnityEngine;

    /// <summary>
    /// A lock puzzle that LHContainer.Activate spawns, after setting aside the activator and the
    /// container. The puzzle calls Unlock when solved or Fail when given up; either brings both
    /// back and removes the lock. The lock types differ only in where the tool index is kept.
    /// </summary>
    public abstract class LHLockBase : MonoBehaviour
    {
        public string requiredTool = string.Empty;
        public Transform lockParent;
        public GameObject activator;

        /// <summary>The activator's inventory slot that LHContainer.CheckRequiredTool found.</summary>
        protected abstract int ToolIndex { get; }

        public void Unlock()
        {
            if (this.requiredTool != string.Empty)
            {
                this.activator.GetComponent<LHInventory>().inventory[this.ToolIndex].count--;
            }
            this.lockParent.GetComponent<LHContainer>().locked = false;
            this.BringBack();
        }

        public void Fail()
        {
            this.BringBack();
            this.lockParent.GetComponent<LHContainer>().FailActivate();
        }

        void BringBack()
        {
            this.lockParent.gameObject.SetActive(true);
            this.activator.SetActive(true);
            Destroy(base.gameObject);
        }
    }

    public class LHLock : LHLockBase
    {
        public static int requiredToolIndex;
        protected override int ToolIndex => requiredToolIndex;
    }

    public class LHPanelLock : LHLockBase
    {
        public static int requiredToolIndex;
        protected override int ToolIndex => requiredToolIndex;
    }

    public class LHSafeLock : LHLockBase
    {
        public int requiredToolIndex;
        protected override int ToolIndex => this.requiredToolIndex;
    }

    public class LHBombLock : LHLockBase
    {
        public int requiredToolIndex;
        protected override int ToolIndex => this.requiredToolIndex;
    }
}
