/*
 * Tests an LHContainer door as the tagged player uses it while carrying an LHInventory, with a
 * lock template behind it. The tests check the prompts, the puzzle it spawns, tool use, giving up,
 * opening and animation. Each test enters the trigger with Enter, presses Interact with Press,
 * then finds the spawned puzzle with Spawned and solves it with Unlock or ends it with Fail. The
 * constructor builds fresh objects for every test, so a test may change inventory counts, the lock
 * template or the container's flags without affecting the others.
 */
using System.Linq;
using LHToolkit;
using LHToolkit.Misc;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>A locked door with a lock-pick puzzle, and the tagged player carrying one pick.</summary>
public class ContainerTests : SceneTest
{
    readonly GameObject player;
    readonly Collider playerCollider;
    readonly LHInventory inventory;
    readonly LHContainer container;
    readonly GameObject ui;

    public ContainerTests()
    {
        player = new GameObject("Player") { tag = "Player" };
        ui = new GameObject("HUD");
        // The spawned puzzle is expected at this position, (1, 0, 0).
        player.transform.position = new Vector3(1, 0, 0);
        playerCollider = player.AddComponent<CapsuleCollider>();
        inventory = player.AddComponent<LHInventory>();
        inventory.inventory = new[] { Slot("Lockpick", 1) };
        // Template for the puzzle; its own LHLock stays in the scene alongside any spawned copy.
        var lockPrefab = new GameObject("Lock");
        lockPrefab.AddComponent<LHLock>().requiredTool = "Lockpick";
        var door = new GameObject("Door");
        door.AddComponent<AudioSource>();
        door.AddComponent<BoxCollider>();
        door.AddComponent<Animation>().clip = new AnimationClip { name = "Open" };
        container = door.AddComponent<LHContainer>();
        container.lockObj = lockPrefab.transform;
        container.UI = new[] { ui };
    }

    static LHInventory.Slot Slot(string tool, int count) => new LHInventory.Slot { tool = tool, count = count };

    void Enter()
    {
        // A frame runs before the trigger event, so the container has been through a frame before
        // the player arrives.
        Host.RunFrame(Frame);
        container.OnTriggerEnter(playerCollider);
    }

    static void Press()
    {
        CrossPlatformInputManager.SetButtonDown("Interact");
        Host.RunFrame(Frame);
    }

    /// <summary>
    /// Returns the one live T whose lockParent is set, or null when there is none. The template
    /// LHLock from the constructor fails this filter, as the null check in the no-tool test shows.
    /// SingleOrDefault throws if two spawned locks exist.
    /// </summary>
    static T Spawned<T>() where T : LHLockBase => Object.FindObjectsOfType(typeof(T)).Cast<T>().SingleOrDefault(l => l.lockParent);

    [Fact]
    public void Activator_InTheTrigger_SeesTheCaptionIconAndPrompt()
    {
        container.lockedIcon = new Texture2D(64, 64);
        Enter();
        Host.RunFrame(Frame);
        // While locked and with the tool in hand, the container shows its caption and an unlock
        // prompt, and lockedIcon is the only texture drawn.
        Assert.Equal(new[] { "Locked Door", "Press Interact to unlock" }, Host.labels);
        Assert.Same(container.lockedIcon, Host.textures.Single());

        inventory.inventory[0].count = 0;
        Host.RunFrame(Frame);
        Assert.Equal("You don't have Lockpick", Host.labels.Last());

        container.locked = false;
        Host.RunFrame(Frame);
        Assert.Equal(new[] { "Open Door", "Press Interact to open" }, Host.labels);

        container.OnTriggerExit(playerCollider);
        Host.RunFrame(Frame);
        Assert.Empty(Host.labels);
    }

    [Fact]
    public void Unlocking_WithTheTool_SpawnsThePuzzle_SolvingItUsesTheToolAndUnlocks()
    {
        Enter();
        Press();
        var puzzle = Spawned<LHLock>();
        // While the puzzle is up, the player, the container and the UI object are all inactive,
        // and the puzzle holds the object that activated it.
        Assert.Equal(player.transform.position, puzzle.transform.position);
        Assert.Same(player, puzzle.activator);
        Assert.False(ui.activeSelf);
        Assert.False(player.activeSelf);
        Assert.False(container.gameObject.activeSelf);

        // Solving spends one pick (1 to 0), unlocks the container, reactivates the player and the
        // container, and destroys the puzzle, which Unity then compares as false.
        puzzle.Unlock();
        Assert.Equal(0, inventory.inventory[0].count);
        Assert.False(container.locked);
        Assert.True(player.activeSelf);
        Assert.True(container.gameObject.activeSelf);
        Assert.False(puzzle);
    }

    [Fact]
    public void Unlocking_GivenUp_BringsBothBack_AndRunsFailActivate()
    {
        int fails = 0;
        // Both the FailCalls event and the failFunctions message to OpenDoor are checked: one
        // count, and the Open clip playing.
        container.FailCalls.AddListener(() => fails++);
        container.failFunctions = new[] { new LHContainer.FailFunctions { reciever = container.transform, functionName = "OpenDoor" } };
        Enter();
        Press();
        var puzzle = Spawned<LHLock>();
        puzzle.Fail();
        Assert.True(player.activeSelf);
        Assert.True(container.gameObject.activeSelf);
        Assert.True(ui.activeSelf);
        Assert.Equal(1, fails);
        Assert.True(container.GetComponent<Animation>().IsPlaying("Open"));
        Assert.True(container.locked);
        Assert.Equal(1, inventory.inventory[0].count);
        Assert.False(puzzle);
    }

    [Fact]
    public void Unlocking_WithoutTheTool_PlaysTheLockedSoundAndSpawnsNothing()
    {
        // Without the tool, a press plays soundLocked once through the AudioSource and spawns no
        // puzzle, and everything stays active.
        inventory.inventory[0].count = 0;
        container.soundLocked = new AudioClip();
        Enter();
        Press();
        Assert.Null(Spawned<LHLock>());
        Assert.Same(container.soundLocked, container.GetComponent<AudioSource>().oneShots.Single());
        Assert.True(player.activeSelf);
        Assert.True(container.gameObject.activeSelf);
        Assert.True(ui.activeSelf);

        container.lockObj = null;
        Press();
        Assert.True(ui.activeSelf);
    }

    [Fact]
    public void ToolCheck_KeepsTheLastMatchingSlot_OnTheSafeLockItself()
    {
        var safe = new GameObject("Safe lock").AddComponent<LHSafeLock>();
        safe.requiredTool = "Drill";
        container.lockObj = safe.transform;
        // Drill sits at indexes 0 and 2. The tool check keeps index 2, the last match, on the
        // spawned safe lock, while LHLock's static index stays 0.
        inventory.inventory = new[] { Slot("Drill", 1), Slot("Lockpick", 1), Slot("Drill", 2) };
        Enter();
        Press();
        var puzzle = Spawned<LHSafeLock>();
        Assert.Equal(2, puzzle.requiredToolIndex);
        Assert.Equal(0, LHLock.requiredToolIndex);

        // Unlocking spends only from slot 2, so the counts go from 1, 1, 2 to 1, 1, 1.
        puzzle.Unlock();
        Assert.Equal(new[] { 1, 1, 1 }, inventory.inventory.Select(s => s.count));
    }

    [Fact]
    public void Opening_RaisesSuccessCalls_TurnsItsCollidersOffOnce_AndSendsItsMessages()
    {
        container.locked = false;
        // This entry sends OpenDoor to the container itself, which shows as the Open clip playing.
        container.activateFunctions = new[] { new LHContainer.ActivateFunctions { Reciever = container.transform, FunctionName = "OpenDoor" } };
        int opened = 0;
        container.SuccessCalls.AddListener(() => opened++);
        var collider = container.GetComponent<BoxCollider>();
        Enter();
        Press();
        Assert.Equal(1, opened);
        Assert.True(ui.activeSelf);
        Assert.False(collider.enabled);
        Assert.True(container.GetComponent<Animation>().IsPlaying("Open"));

        // With the collider re-enabled by hand, a second open raises SuccessCalls again but leaves
        // the collider on, so the switch-off happens only on the first open.
        collider.enabled = true;
        Press();
        Assert.Equal(2, opened);
        Assert.True(collider.enabled);
    }

    [Fact]
    public void AnimateContainer_PlaysItsClipsInTurn_IgnoringPressesWhilePlaying()
    {
        var animation = container.GetComponent<Animation>();
        container.activateAnimations = new[] { new AnimationClip { name = "Lid" }, new AnimationClip { name = "Drawer" } };
        container.soundActivate = new AudioClip();
        // The second call comes while Lid is still playing, so it is ignored: Lid stays the
        // playing clip and soundActivate is played once.
        container.AnimateContainer();
        container.AnimateContainer();
        Assert.True(animation.IsPlaying("Lid"));
        Assert.Single(container.GetComponent<AudioSource>().oneShots);

        container.StopAnimation();
        Assert.False(animation.isPlaying);
        // Each call after the animation stops plays the next clip, Lid then Drawer, and wraps back
        // to Lid after the last one.
        container.AnimateContainer();
        Assert.True(animation.IsPlaying("Drawer"));
        container.StopAnimation();
        container.AnimateContainer();
        Assert.True(animation.IsPlaying("Lid"));

        container.StopAnimation();
        // OpenDoor plays the Animation component's own Open clip, which is separate from
        // activateAnimations.
        container.OpenDoor();
        Assert.True(animation.IsPlaying("Open"));
    }

    [Fact]
    public void PanelMode_TurnsNearbyCollidersOff_WhileThePuzzleIsUp()
    {
        // In panel mode, colliders near the puzzle are switched off; the cut-off lies between the
        // two test colliders at x = 5 and x = 10. Failing the puzzle switches the near one back
        // on.
        container.ispanel = true;
        var near = new GameObject("Near").AddComponent<BoxCollider>();
        near.transform.position = new Vector3(5, 0, 0);
        var far = new GameObject("Far").AddComponent<BoxCollider>();
        far.transform.position = new Vector3(10, 0, 0);
        Enter();
        Press();
        Assert.False(near.enabled);
        Assert.True(far.enabled);

        Spawned<LHLock>().Fail();
        Assert.True(near.enabled);
    }
}
