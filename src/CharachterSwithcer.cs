using UnityEngine;

public class CharachterSwithcer : MonoBehaviour
{
    public GameObject[] characters;

    /// <summary>Activates character index of the list and deactivates the others.</summary>
    public void SwitchChar(int index)
    {
        for (int i = 0; i < characters.Length; i++)
            characters[i].SetActive(i == index);
    }
}
