using UnityEngine;

public class LevelSelectionScript : MonoBehaviour
{
    /// <summary>Set when the next mission was chosen; a mission clears it when it starts.</summary>
    public static bool next;
}
