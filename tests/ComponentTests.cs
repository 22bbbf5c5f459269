/*
 * Exercises the UI and helper components one at a time in a scene built by a callback, driving
 * time with Host.RunFrames and reading results back through public members, private fields and the
 * engine log. Scene registers a builder and loads scene 0, so each test gets fresh objects, and
 * Set writes private fields before a component's first frame. The checks cover ScreenBase fade
 * timing and callbacks, SwitchButton state and events, SpriteAnimationController order and frame
 * rate, PickUpAnimation's flight path, ObjectRotator's axes, IdFactory's counters and strings, the
 * Android toast bridge, and how CrossSceneSingelton finds or creates its instance across scene
 * loads.
 */
using System.Collections.Generic;
using System.Reflection;
using CrossPromoSystem.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// No scene builder ever places a Kept, so the test relies on Instance creating one.
    /// </summary>
    public class Kept : CrossSceneSingelton<Kept>
    {
    }

    /// <summary>
    /// A Found is placed by a scene builder, so its Instance has to find that existing object.
    /// </summary>
    public class Found : CrossSceneSingelton<Found>
    {
    }

    /// <summary>
    /// The tests read the variables captured by build right after this returns, so they rely on the
    /// builder having run during the load.
    /// </summary>
    static void Scene(System.Action build)
    {
        SceneManager.Register(build);
        SceneManager.LoadScene(0);
    }

    static void Set(object target, string field, object value)
    {
        // A misspelled or public field name makes GetField return null, and the chained SetValue
        // then throws, so a bad name fails at the setup line.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void ScreenBaseFadesInAndOutThenRunsItsCallbacks()
    {
        // Assigned by the builder lambda, and set only once Scene has run it.
        ScreenBase screen = null;
        Scene(() =>
        {
            var panel = new GameObject("panel");
            panel.SetActive(false);
            screen = panel.AddComponent<ScreenBase>();
        });
        // Each callback appends a word, so the final string records which callbacks ran and in
        // what order.
        string calls = "";

        screen.Show(true, () => calls += "shown ");
        CanvasGroup group = screen.GetComponent<CanvasGroup>();
        // speed 6: 0.12 a frame
        Host.RunFrames(4);
        // After 4 frames at 0.12 a frame, alpha is about 0.48, inside 0.3 to 0.6, and the Show
        // callback has not run yet.
        Assert.InRange(group.alpha, 0.3f, 0.6f);
        Assert.Equal("", calls);
        // Ten frames in total give 10 × 0.12 = 1.2, which ends at full alpha, and the callback
        // fires when the fade ends.
        Host.RunFrames(6);
        Assert.Equal(1, group.alpha);
        // Showing a screen that is already shown runs the callback at once, with no second fade.
        screen.Show(true, () => calls += "again ");
        Assert.Equal("shown again ", calls);

        screen.Hide(true, () => calls += "hidden ");
        Host.RunFrames(3);
        // The object stays active while the fade-out runs, and only at its end is it deactivated
        // with alpha 0.
        Assert.True(screen.gameObject.activeSelf);
        Host.RunFrames(3);
        Assert.False(screen.gameObject.activeSelf);
        Assert.Equal(0, group.alpha);
        // Hiding a screen that is already hidden also runs its callback immediately.
        screen.Hide(true, () => calls += "again");
        Assert.Equal("shown again hidden again", calls);

        // a Show during a Hide's fade, and a Hide during a Show's fade, leave the next call working
        screen.Show(false);
        screen.Hide();
        Host.RunFrames(2);
        screen.Show();
        Host.RunFrames(2);
        screen.Hide();
        // Ten frames are enough for the fades here to finish, so the states are settled before the
        // asserts.
        Host.RunFrames(10);
        Assert.False(screen.gameObject.activeSelf);
        screen.Show();
        Host.RunFrames(10);
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal(1, group.alpha);
    }

    [Fact]
    public void SwitchButtonClickFlipsAndRaisesTheNewState()
    {
        Button button = null;
        SwitchButton switchButton = null;
        GameObject on = null, off = null;
        Scene(() =>
        {
            var root = new GameObject("switch");
            button = root.AddComponent<Button>();
            on = new GameObject("On");
            on.AddComponent<Image>();
            on.transform.SetParent(root.transform);
            off = new GameObject("Off");
            off.AddComponent<Image>();
            off.transform.SetParent(root.transform);
            // Off starts inactive, so the switch begins in the on state.
            off.SetActive(false);
            switchButton = root.AddComponent<SwitchButton>();
        });
        var raised = new List<bool>();
        switchButton.OnChangeState += raised.Add;

        // Invoking onClick directly runs the same listeners a click would, with no input system
        // involved.
        button.onClick.Invoke();
        Assert.False(on.activeSelf);
        Assert.True(off.activeSelf);
        // The button's target graphic follows the visible child, so click tinting lands on the
        // Image being shown.
        Assert.Same(off.GetComponent<Image>(), button.targetGraphic);
        button.onClick.Invoke();
        Assert.True(on.activeSelf && !off.activeSelf && switchButton.IsOn);
        switchButton.SetState(false);
        Assert.True(off.activeSelf && !switchButton.IsOn);
        // Only the two clicks are recorded, false then true, so SetState changes the state without
        // raising OnChangeState.
        Assert.Equal(new[] { false, true }, raised);
    }

    [Fact]
    public void SpriteAnimationPlaysAnEntrysFramesThenTheNext()
    {
        Sprite a1 = new Sprite(), a2 = new Sprite(), b1 = new Sprite(), c1 = new Sprite();
        Image image = null;
        SpriteAnimationController controller = null;
        // Builds a fresh scene with one Image and a controller whose list and PlayOnAwake are set
        // inside the builder.
        void Open(bool playOnAwake, params SpriteAnimation[] animations) => Scene(() =>
        {
            var root = new GameObject("animated");
            image = root.AddComponent<Image>();
            controller = root.AddComponent<SpriteAnimationController>();
            controller.PlayOnAwake = playOnAwake;
            controller.Animations = new List<SpriteAnimation>(animations);
        });
        SpriteAnimation Entry(bool loop, params Sprite[] sprites) =>
            new SpriteAnimation { Frames = new List<Sprite>(sprites), FPS = 10, Loop = loop };
        var frames = new List<int>();
        // Samples the Image over 40 engine frames, keeping each sprite that differs from the last
        // one kept, and records in frames the engine frame at which it appeared.
        List<Sprite> Shown()
        {
            var shown = new List<Sprite>();
            frames.Clear();
            for (int frame = 0; frame < 40; frame++)
            {
                // A null sprite is skipped, and a sprite equal to the previous one kept is not
                // counted again.
                if (image.sprite != null && (shown.Count == 0 || shown[^1] != image.sprite))
                {
                    shown.Add(image.sprite);
                    frames.Add(frame);
                }
                Host.RunFrames(1);
            }
            return shown;
        }

        Open(false, Entry(false, a1, a2), Entry(false, b1));
        Assert.Equal(new[] { a1, a2, b1 }, Shown());
        // FPS 10: a frame lasts 5 engine frames
        Assert.Equal(5, frames[1] - frames[0]);

        // played on Awake, each entry still plays once, in order
        Open(true, Entry(false, a1, a2), Entry(false, b1), Entry(false, c1));
        Assert.Equal(new[] { a1, a2, b1, c1 }, Shown());

        // a Play stops the loop, then the list goes on after it, not beside it
        Open(false, Entry(true, a1, a2), Entry(false, b1));
        // After 12 frames the looping entry is somewhere in its a1/a2 cycle; whichever sprite it
        // shows is taken as the first one expected.
        Host.RunFrames(12);
        Sprite looped = image.sprite;
        controller.Play(Entry(false, c1));
        Assert.Equal(new[] { looped, c1, b1 }, Shown());
        // The span from c1 to b1 is allowed 5 to 8 engine frames, not exactly 5.
        Assert.InRange(frames[2] - frames[1], 5, 8);
    }

    [Fact]
    public void PickUpAnimationFliesToTheCentreThenOntoTheTargetAndDestroys()
    {
        Transform camera = null, moved = null, target = null;
        PickUpAnimation pickUp = null;
        Scene(() =>
        {
            var cameraObject = new GameObject("camera");
            // Tagged MainCamera so that Camera.main finds this camera.
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            camera = cameraObject.transform;
            camera.localPosition = new Vector3(0, 0, -10);
            moved = new GameObject("coin").transform;
            moved.localPosition = new Vector3(3, 0, 0);
            target = new GameObject("counter").transform;
            target.localPosition = new Vector3(5, 5, 0);
            pickUp = new GameObject("pick up").AddComponent<PickUpAnimation>();
        });

        pickUp.Move(moved, target);
        Host.RunFrames(50);
        // After 50 frames the coin has been reparented under the camera.
        Assert.Same(camera, moved.parent);
        // screen (1/2, 1/1.6) one unit ahead of the camera
        Assert.True(Vector3.Distance(moved.position, new Vector3(0, 1.25f, -9)) < 0.02f);
        // Steps one frame at a time, keeping the position from before each step, until the coin is
        // destroyed or 100 frames pass.
        Vector3 last = moved.position;
        for (int i = 0; i < 100 && moved != null; i++)
        {
            last = moved.position;
            Host.RunFrames(1);
        }
        // The engine's overloaded == is true for a destroyed object, not only for a null
        // reference.
        Assert.True(moved == null);
        // The last position seen before destruction lies within 0.3 units of the target at (5, 5,
        // 0).
        Assert.True(Vector3.Distance(last, target.position) <= 0.3f);
    }

    [Fact]
    public void ObjectRotatorSpinsOnlyOnItsChosenAxes()
    {
        Transform spun = null;
        Scene(() =>
        {
            var rotator = new GameObject("rotator").AddComponent<ObjectRotator>();
            // The fields are set inside the builder, so they hold before the rotator's first
            // frame; with the random start off, the angles begin at zero.
            Set(rotator, "_randomizeStartRotation", false);
            Set(rotator, "_rotationSpeed", 3f);
            Set(rotator, "_y", true);
            Set(rotator, "_z", true);
            spun = rotator.transform;
        });

        Host.RunFrames(50);
        Vector3 angles = spun.rotation.eulerAngles;
        // x stays at exactly 0, while y and z each reach 30 degrees, to 3 decimal places, after 50
        // frames.
        Assert.Equal(0, angles.x);
        Assert.Equal(30, angles.y, 3);
        Assert.Equal(30, angles.z, 3);
    }

    [Fact]
    public void IdFactoryCountsSavedIdsAndGivesNewRandomStrings()
    {
        PlayerPrefs.DeleteAll();
        // With prefs cleared, reads of NextId count up from 1 and save the count under Id_Key, so
        // after two reads 2 is stored.
        Assert.Equal(1, IdFactory.NextId);
        Assert.Equal(2, IdFactory.NextId);
        Assert.Equal(2, PlayerPrefs.GetInt("Id_Key"));

        string first = IdFactory.RandomString, second = IdFactory.RandomString;
        Assert.Matches("^[A-Z0-9]{8}$", first);
        Assert.Matches("^[A-Z0-9]{8}$", second);
        // Each string is 8 characters of upper-case letters and digits, and two reads in a row
        // differ.
        Assert.NotEqual(first, second);
    }

    [Fact]
    public void AndroidToastCallsTheJavaBridgeUnlessTheMessageIsEmpty()
    {
        string log = TestGame.Log(() => AndroidNativePopup.ShowAndroidToast("Saved"));
        Assert.Contains("android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, Saved, 0).show()", log);
        // An empty message writes nothing to the log, so no Java call is made.
        Assert.Equal("", TestGame.Log(() => AndroidNativePopup.ShowAndroidToast("")));
    }

    [Fact]
    public void CrossSceneSingeltonFindsOrCreatesOneThatOutlivesSceneLoads()
    {
        Found existing = null;
        Scene(() => existing = new GameObject("found").AddComponent<Found>());
        Assert.Same(existing, Found.Instance);

        // Kept.Instance must not return null, so it creates a Kept because none exists yet.
        Kept kept = Kept.Instance;
        Assert.NotNull(kept);
        // After a reload, Found.Instance still returns the same object, Kept survives, and
        // Instance does not create a second Kept.
        SceneManager.LoadScene(0);
        Assert.Same(existing, Found.Instance);
        Assert.True(kept != null);
        Assert.Same(kept, Kept.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(Kept)));
    }
}
