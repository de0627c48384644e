using UnityEngine;

/// <summary>Cover that gunfire wears down; gone once Health reaches 0.</summary>
public class DistructableCover : MonoBehaviour
{
    public float Health = 100;
}
