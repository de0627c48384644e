/*
 * Flashes the attached Image on for 0.18 s and off for 0.08 s in a loop, then deactivates the
 * GameObject after duration seconds. Deactivation stops the coroutine, and re-enabling restarts
 * both the flashing and the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class blinker : MonoBehaviour {

    float counter;
    Image im;
    public float duration = 1.0f;

    // Use this for initialization
    void Start () {
        im = gameObject.GetComponent<Image>();
        counter = duration;
    }

    void OnEnable()
    {
        im = gameObject.GetComponent<Image>();
        StartCoroutine("blink");
        counter = duration;
    }

    // Update is called once per frame
    void Update () {
        // Counts down in unscaled time, so the lifetime ignores Time.timeScale, while the flash
        // waits in blink use scaled time.
        counter -= Time.unscaledDeltaTime;
        if (counter < 0)
        {
            gameObject.SetActive(false);
        }
	}

    IEnumerator blink()
    {
        while (true)
        {
            im.enabled = true;
            yield return new WaitForSeconds(0.18f);
            im.enabled = false;
            yield return new WaitForSeconds(0.08f);
        }
    }
}
