/*
 * Turns a GameObject into an interactable container or door that responds when an object tagged
 * activatorTag is inside its trigger and presses the activateButton input. Trigger callbacks set
 * activatorDetected, Update turns a button press into Activate, and OnGUI draws the matching icon,
 * caption and prompt every frame. A locked container spawns its lockObj prefab at the activator,
 * links the new lock to this container and the activator, and deactivates both; an unlocked one
 * runs SuccessCalls and the SendMessage targets in activateFunctions. disableUI and enableUI
 * bracket each attempt, firing openCalls and closeCalls and hiding or restoring the UI objects
 * and, for panels, nearby colliders. Start must run first, because it finds the activator and
 * copies requiredTool from the lock prefab.
 */
namespace LHToolkit
{
    using LHToolkit.Misc;
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityStandardAssets.CrossPlatformInput;

    public class LHContainer : MonoBehaviour
    {
        /// <summary>
        /// Chooses the Activate path: true spawns lockObj, false runs the success events and
        /// functions. OnGUI also uses it to pick the locked or unlocked icon and caption.
        /// </summary>
        public bool locked = true;
        public string lockedCaption = "Locked Door";
        public string unlockedCaption = "Open Door";
        /// <summary>
        /// Size of the centered caption rectangle. The prompt line is drawn one captionHeight
        /// lower, directly under the caption.
        /// </summary>
        public float captionWidth = 300f;
        public float captionHeight = 100f;
        /// <summary>
        /// Start looks up the activator by this tag. The trigger callbacks then compare colliders
        /// against that object's tag, so an object with this tag must exist when Start runs, or
        /// those callbacks fail.
        /// </summary>
        public string activatorTag = "Player";
        public Transform lockObj; // instantiated on activate 
        /// <summary>
        /// Input axis name for CrossPlatformInputManager. It is also printed in the on-screen
        /// prompts. With it empty, no prompt line is drawn and Update never activates.
        /// </summary>
        public string activateButton = "Interact";
        public GUISkin guiSkin;
        public float detectDistance = 3f;
        public UnityEngine.AnimationClip openDoorClip;
        public float detectAngle = 180f;
        public Texture2D lockedIcon;
        public Texture2D unlockedIcon;
        public AudioClip soundLocked;
        public AudioClip soundActivate;
        /// <summary>
        /// Inventory tool name the lock needs. It is copied from lockObj in Start, and an empty
        /// value means no tool is needed.
        /// </summary>
        internal string requiredTool = string.Empty;
        public LHContainer.ActivateFunctions[] activateFunctions;
        public LHContainer.FailFunctions[] failFunctions;
        public AnimationClip[] activateAnimations;
        /// <summary>
        /// Position in activateAnimations of the clip AnimateContainer plays next; it wraps back to
        /// 0.
        /// </summary>
        public int animationIndex;
        /// <summary>
        /// Static, so one count is shared by every container.
        /// </summary>
        public static int picksLeft = 20;
        private string controlsType = string.Empty;
        internal GameObject activator;
        /// <summary>
        /// Gate for both input handling in Update and drawing in OnGUI. Activate clears it while a
        /// lock is being spawned.
        /// </summary>
        internal bool activatorDetected;
        /// <summary>
        /// When set, the first successful unlocked activation disables this object's BoxColliders.
        /// triggerDeactivated ensures that happens only once.
        /// </summary>
        public bool deactivateTriggerAfterOpened = true;
        public UnityEngine.Events.UnityEvent SuccessCalls;
        public UnityEngine.Events.UnityEvent FailCalls;
        /// <summary>
        /// openCalls fires on every disableUI call and closeCalls on every enableUI call, even when
        /// the UI state does not change.
        /// </summary>
        public UnityEngine.Events.UnityEvent openCalls;
        public UnityEngine.Events.UnityEvent closeCalls;
        internal int requiredToolIndex;
        internal int index;
        private float timeSinceTap;
        private bool triggerDeactivated;
        /// <summary>
        /// True while the UI objects are hidden. It makes disableUI and enableUI act only on a real
        /// change of state, so colliders are not captured or restored twice.
        /// </summary>
        private bool UIgone;
        public bool isSafe;
        public GameObject[] UI;
        /// <summary>
        /// Also makes disableUI and enableUI switch off and restore the colliders around this
        /// object.
        /// </summary>
        public bool ispanel;
        private Collider[] nearbyColliders;

        /// <summary>
        /// controlsType is fixed to "android" here. The lock components are checked in a fixed
        /// order, LHLock, LHSafeLock, LHBombLock, then LHPanelLock, and the first one found
        /// supplies requiredTool.
        /// </summary>
        public void Start()
        {
            this.controlsType = "android";
            print("android");
            this.activator = GameObject.FindGameObjectWithTag(this.activatorTag);
            
            if (lockObj)
            {
                if (this.lockObj.GetComponent<LHLock>())
                {
                    this.requiredTool = this.lockObj.GetComponent<LHLock>().requiredTool;
                    return;
                }
                if (this.lockObj.GetComponent<LHSafeLock>())
                {
                    this.requiredTool = this.lockObj.GetComponent<LHSafeLock>().requiredTool;
                    return;
                }
                if (this.lockObj.GetComponent<LHBombLock>())
                {
                    this.requiredTool = this.lockObj.GetComponent<LHBombLock>().requiredTool;
                    return;
                }
                if (this.lockObj.GetComponent<LHPanelLock>())
                {
                    this.requiredTool = this.lockObj.GetComponent<LHPanelLock>().requiredTool;
                }
            }
        }

        /// <summary>
        /// Each frame, a button-down on activateButton while the activator is detected calls
        /// Activate once. Because Start sets controlsType to "android", the first branch is the one
        /// taken, so an empty activateButton gives no activation from here.
        /// </summary>
        public void Update()
        {
            if (this.activatorDetected)
            {
                if (controlsType == "android" || controlsType == "iphone")
                {
                    if (!(string.IsNullOrEmpty(this.activateButton) || !CrossPlatformInputManager.GetButtonDown(this.activateButton)))
                    {
                        this.Activate();
                        return;
                    }
                }
                else
                {
                    if (!(string.IsNullOrEmpty(this.activateButton) || !CrossPlatformInputManager.GetButtonDown(this.activateButton)))
                    {
                        this.Activate();
                        return;
                    }
                    if (string.IsNullOrEmpty(this.activateButton))
                    {
                        this.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Matches by tag instead of by object, so any collider carrying the activator's tag sets
        /// or clears detection.
        /// </summary>
        public void OnTriggerEnter(Collider other)
        {
            if (other.tag == this.activator.tag)
            {
                this.activatorDetected = true;
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (other.tag == this.activator.tag)
            {
                this.activatorDetected = false;
            }
        }

        /// <summary>
        /// Only marks the activator as present. The prompts appear, and the next button press in
        /// Update performs the actual Activate.
        /// </summary>
        public void ManualActivate()
        {
            this.activatorDetected = true;
        }

        public void OpenDoor()
        {
            base.GetComponent<Animation>().Play();
        }

        /// <summary>
        /// Does nothing while an animation is still playing, so repeated calls can't restart a
        /// clip. Clips cycle through activateAnimations: with 3 clips the index goes 0, 1, 2, 0. A
        /// null entry plays nothing and does not advance the index, but the sound still plays.
        /// Playing soundActivate requires an AudioSource on this object.
        /// </summary>
        public void AnimateContainer()
        {
            if (base.GetComponent<Animation>() && !base.GetComponent<Animation>().isPlaying)
            {
                if (this.activateAnimations.Length > 0)
                {
                    if (this.activateAnimations[this.animationIndex])
                    {
                        base.GetComponent<Animation>().Play(this.activateAnimations[this.animationIndex].name);
                        if (this.animationIndex < (this.activateAnimations.Length - 1))
                        {
                            this.animationIndex++;
                        }
                        else
                        {
                            this.animationIndex = 0;
                        }
                    }
                }
                else
                {
                    base.GetComponent<Animation>().Play();
                }
                if (this.soundActivate)
                {
                    base.GetComponent<AudioSource>().PlayOneShot(this.soundActivate);
                }
            }
        }

        public void StopAnimation()
        {
            if (base.GetComponent<Animation>())
            {
                base.GetComponent<Animation>().Stop();
            }
        }

        /// <summary>
        /// Fires FailCalls, shows the UI again, then sends each named message. SendMessage calls
        /// that method on every script on the receiver's GameObject.
        /// </summary>
        public void FailActivate()
        {
            FailCalls?.Invoke();
            enableUI();

            foreach (FailFunctions functionCall in this.failFunctions)
            {
                if (functionCall.reciever && !string.IsNullOrEmpty(functionCall.functionName))
                {
                    functionCall.reciever.SendMessage(functionCall.functionName);
                }
            }
        }

        /// <summary>
        /// Drawn while detected. Example on a 1920x1080 screen with the default 300x100 caption:
        /// the caption rect starts at (810, 490) and the prompt rect at (810, 590).
        /// CheckRequiredTool runs every frame here, so it also rewrites the lock's
        /// requiredToolIndex each frame.
        /// </summary>
        public void OnGUI()
        {
            GUI.skin = this.guiSkin;
            if (this.activatorDetected)
            {
                if (this.locked)
                {
                    if (this.lockedIcon)
                    {
                        GUI.DrawTexture(new Rect((Screen.width * 0.5f) - (this.lockedIcon.width * 0.5f), (Screen.height * 0.5f) - (this.lockedIcon.height * 0.5f), this.lockedIcon.width, this.lockedIcon.height), this.lockedIcon);
                    }
                    if (this.lockedCaption != string.Empty)
                    {
                        GUI.Label(new Rect((Screen.width * 0.5f) - (this.captionWidth * 0.5f), (Screen.height * 0.5f) - (this.captionHeight * 0.5f), this.captionWidth, this.captionHeight), this.lockedCaption);
                    }
                    // Shows either the unlock prompt or a missing-tool message, and only when a
                    // lockObj exists and activateButton is set.
                    if (this.CheckRequiredTool() || (this.requiredTool == string.Empty))
                    {
                        if (!(string.IsNullOrEmpty(this.activateButton) || !this.lockObj))
                        {
                            GUI.Label(new Rect((Screen.width * 0.5f) - (this.captionWidth * 0.5f), (Screen.height * 0.5f) + (this.captionHeight * 0.5f), this.captionWidth, this.captionHeight), "Press " + this.activateButton + " to unlock");
                        }
                    }
                    else if (!string.IsNullOrEmpty(this.activateButton) && this.lockObj)
                    {
                        GUI.Label(new Rect((Screen.width * 0.5f) - (this.captionWidth * 0.5f), (Screen.height * 0.5f) + (this.captionHeight * 0.5f), this.captionWidth, this.captionHeight), "You don't have " + this.requiredTool);
                    }
                }
                else
                {
                    if (this.unlockedIcon)
                    {
                        GUI.DrawTexture(new Rect((Screen.width * 0.5f) - (this.unlockedIcon.width * 0.5f), (Screen.height * 0.5f) - (this.unlockedIcon.height * 0.5f), this.unlockedIcon.width, this.unlockedIcon.height), this.unlockedIcon);
                    }
                    if (this.unlockedCaption != string.Empty)
                    {
                        GUI.Label(new Rect((Screen.width * 0.5f) - (this.captionWidth * 0.5f), (Screen.height * 0.5f) - (this.captionHeight * 0.5f), this.captionWidth, this.captionHeight), this.unlockedCaption);
                    }
                    if (!(this.activateButton == string.Empty || !this.lockObj))
                    {
                        GUI.Label(new Rect((Screen.width * 0.5f) - (this.captionWidth * 0.5f), (Screen.height * 0.5f) + (this.captionHeight * 0.5f), this.captionWidth, this.captionHeight), "Press " + this.activateButton + " to open");
                    }
                }
            }
        }

        /// <summary>
        /// Disables only BoxColliders on this object, which includes the trigger that sets
        /// activatorDetected.
        /// </summary>
        public void disableCollider()
        {
            BoxCollider[] colliders = gameObject.GetComponents<BoxCollider>();
            if (colliders != null)
            {
                foreach (var col in colliders)
                {
                    col.enabled = false;
                }
            }
        }

        public void Activate()
        {
            // Hides the UI and fires openCalls before the lock state is known. An attempt that
            // can't unlock shows the UI again.
            disableUI();
            // Each lock outcome ends differently: a spawned lock leaves the UI hidden and both
            // objects inactive, while a missing tool or a missing lockObj restores the UI and
            // plays soundLocked.
            if (this.locked)
            {
                if (this.lockObj)
                {
                    // Cleared first so a second press can't spawn another lock. It is set back
                    // only when the tool is missing; if the activator is inactive, detection stays
                    // off and the UI stays hidden.
                    this.activatorDetected = false;
                    if (this.activator.activeSelf)
                    {
                        if (this.CheckRequiredTool() || (this.requiredTool == string.Empty))
                        {
                            // The lock appears at the activator's position. Only the first
                            // matching lock type, checked in the same order as Start, is given
                            // this container as lockParent and the activator.
                            Transform spawnedLock = GameObject.Instantiate<Transform>(this.lockObj, this.activator.transform.position, Quaternion.identity);
                            if (spawnedLock.GetComponent<LHLock>())
                            {
                                spawnedLock.GetComponent<LHLock>().lockParent = base.transform;
                                spawnedLock.GetComponent<LHLock>().activator = this.activator;
                            }
                            else if (spawnedLock.GetComponent<LHSafeLock>())
                            {
                                spawnedLock.GetComponent<LHSafeLock>().lockParent = base.transform;
                                spawnedLock.GetComponent<LHSafeLock>().activator = this.activator;
                            }
                            else if (spawnedLock.GetComponent<LHBombLock>())
                            {
                                spawnedLock.GetComponent<LHBombLock>().lockParent = base.transform;
                                spawnedLock.GetComponent<LHBombLock>().activator = this.activator;
                            }
                            else if (spawnedLock.GetComponent<LHPanelLock>())
                            {
                                spawnedLock.GetComponent<LHPanelLock>().lockParent = base.transform;
                                spawnedLock.GetComponent<LHPanelLock>().activator = this.activator;
                            }
                            // Both the activator and this container are deactivated, which also
                            // stops Update and OnGUI here until something reactivates this object.
                            this.activator.SetActive(false);
                            base.gameObject.SetActive(false);
                        }
                        else
                        {
                            print("You don't have any " + this.requiredTool);
                            this.activatorDetected = true;
                            // soundLocked is played through this object's AudioSource, which must
                            // be present.
                            base.GetComponent<AudioSource>().PlayOneShot(this.soundLocked);
                            enableUI();
                        }
                    }
                }
                else
                {
                    print("This container can't be unlocked");
                    base.GetComponent<AudioSource>().PlayOneShot(this.soundLocked);
                    enableUI();
                }
            }
            else
            {
                // SuccessCalls, the UI restore and the collider shutdown run only when the event
                // object exists; the activateFunctions messages are sent either way.
                if (SuccessCalls != null)
                {
                    SuccessCalls.Invoke();
                    enableUI();
                    if (deactivateTriggerAfterOpened && !triggerDeactivated)
                    {
                        triggerDeactivated = true;
                        disableCollider();
                    }
                }

                foreach (ActivateFunctions functionCall in this.activateFunctions)
                {
                    // Entries need both a receiver and a method name.
                    if (functionCall.Reciever && !string.IsNullOrEmpty(functionCall.FunctionName))
                    {
                        functionCall.Reciever.SendMessage(functionCall.FunctionName);
                    }
                }
            }
        }

        public void disableUI()
        {
            openCalls?.Invoke();

            if (!UIgone)
            {
                if (ispanel)
                {
                    // Panels disable every collider within 6 units, including this object's own.
                    // The result is kept in nearbyColliders so enableUI re-enables exactly the
                    // same set. A second call while hidden does not replace nearbyColliders.
                    nearbyColliders = Physics.OverlapSphere(transform.position, 6f);
                    if (nearbyColliders != null)
                    {
                        foreach (var col in nearbyColliders)
                        {
                            col.enabled = false;
                            Debug.Log("col disabled");
                        }
                    }
                }

                UIgone = true;
                if (UI != null)
                {
                    foreach (var uiObject in UI)
                    {
                        uiObject.SetActive(false);
                    }
                }
            }
        }

        public void enableUI()
        {
            closeCalls?.Invoke();

            if (UIgone)
            {
                if (ispanel)
                {
                    if (nearbyColliders != null)
                    {
                        foreach (var col in nearbyColliders)
                        {
                            col.enabled = true;
                            Debug.Log("col enabled");
                        }
                    }
                }
                UIgone = false;
                if (UI != null)
                {
                    foreach (var uiObject in UI)
                    {
                        uiObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when no tool is required. When a tool is required, it returns true only if
        /// lockObj exists and some inventory slot holds that tool with a count above 0. The
        /// activator must carry an LHInventory. Every slot is scanned, so the last match wins: if
        /// slots 1 and 4 both qualify, the index recorded is 4.
        /// </summary>
        public bool CheckRequiredTool()
        {
            bool hasTool = false;
            if (this.requiredTool != string.Empty)
            {
                if (this.lockObj)
                {
                    LHInventory activatorInventory = this.activator.GetComponent<LHInventory>();
                    for (int i = 0; i < activatorInventory.inventory.Length; i++)
                    {
                        if ((activatorInventory.inventory[i].tool == this.requiredTool) && (activatorInventory.inventory[i].count > 0))
                        {
                            hasTool = true;
                            // For LHLock and LHPanelLock the index goes into a static field shared
                            // by all locks of that type. For the other two it is written on the
                            // lockObj component itself.
                            if (this.lockObj.GetComponent<LHLock>())
                            {
                                LHLock.requiredToolIndex = i;
                            }
                            else if (this.lockObj.GetComponent<LHSafeLock>())
                            {
                                this.lockObj.GetComponent<LHSafeLock>().requiredToolIndex = i;
                            }
                            else if (this.lockObj.GetComponent<LHBombLock>())
                            {
                                this.lockObj.GetComponent<LHBombLock>().requiredToolIndex = i;
                            }
                            else if (this.lockObj.GetComponent<LHPanelLock>())
                            {
                                LHPanelLock.requiredToolIndex = i;
                            }
                        }
                    }
                }
                return hasTool;
            }
            return true;
        }

        /// <summary>
        /// A receiver and method name pair that FailActivate passes to SendMessage. Serializable so
        /// the array can be edited in the inspector.
        /// </summary>
        [Serializable]
        public class FailFunctions
        {
            public Transform reciever;
            public string functionName;
        }

        /// <summary>
        /// A receiver and method name pair that Activate sends on an unlocked activation. This
        /// class uses capitalized field names, unlike FailFunctions.
        /// </summary>
        [Serializable]
        public class ActivateFunctions
        {
            public Transform Reciever;
            public string FunctionName;
        }
    }
}
