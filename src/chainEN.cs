/*
 * Fires onEnableEvents on enable and onDisableEvents on disable. It fires delayedEnableEvents
 * once, when delay has run out after enabling, and fires them immediately instead if delay is
 * negative.
 */
using UnityEngine;
using UnityEngine.Events;

public class chainEN : MonoBehaviour {


    float counter;
    public UnityEvent onEnableEvents;
    public UnityEvent delayedEnableEvents;
    public float delay;
    public UnityEvent onDisableEvents;

    void OnEnable()
    {
        counter = delay;
        if(onEnableEvents != null)
        {
            onEnableEvents.Invoke();
        }
        if (counter < 0)
        {
            if (delayedEnableEvents != null)
            {
                delayedEnableEvents.Invoke();
            }
        }
    }

    void OnDisable () {
        if (onDisableEvents != null)
        {
            onDisableEvents.Invoke();
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The event fires only on the frame the counter crosses below zero, so it fires once per
        // enable. For example, with delay 0 it fires on the first Update.
        bool wasWaiting = counter >= 0;
        counter -= Time.deltaTime;
        if (wasWaiting && counter < 0 && delayedEnableEvents != null)
        {
            delayedEnableEvents.Invoke();
        }
	}
}
