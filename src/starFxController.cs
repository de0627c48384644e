using UnityEngine;

public class starFxController : MonoBehaviour
{
    public static starFxController myStarFxController;
    public GameObject[] stars;

    void Awake()
    {
        myStarFxController = this;
    }

    /// <summary>Shows the first count stars and hides the rest.</summary>
    public void ShowStars(int count)
    {
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < count);
    }
}
