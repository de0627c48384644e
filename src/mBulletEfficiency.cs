using UnityEngine;

/// <summary>Shots fired and shots that hit in this mission, raised by the weapons.</summary>
public class mBulletEfficiency : MonoBehaviour
{
    public static mBulletEfficiency instance;
    public int shotsFired;
    public int shotsHit;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Hits as a percentage of shots, 0 when none was fired.</summary>
    public float CalculateEfficieny()
    {
        if (shotsFired == 0)
            return 0;
        return 100f * shotsHit / shotsFired;
    }
}
