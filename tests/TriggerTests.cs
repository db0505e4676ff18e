/*
 * Builds one trigger scene per test and checks how each trigger script responds when the player or
 * a crate enters or leaves its area. Each test reads the result through object activity, animator
 * state, sprite, collider state, played audio clips, the loaded scene index, or whether an object
 * has been destroyed. Run advances whole 0.02 s frames, so the timing checks count frames against
 * each script's delay. Several tests place one kind of body first and then the other, which shows
 * that each trigger reacts only to the player or only to a crate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Level;

public class TriggerTests : SceneTest
{
    [Fact]
    public void ButtonTogglesOnlyWithThePlayerInside()
    {
        Box(0, -1, 20, 1);
        GameObject player = Player(-5, 0.5f);
        GameObject button = Box(0, 0.5f, 1, 2, true);
        button.AddComponent<Animator>();
        ButtonOnFlag flag = button.AddComponent<ButtonOnFlag>();
        Run(5);
        // The player stands at x = -5, outside the button, so E changes nothing and the animator
        // has never been given a state.
        Run(1, KeyCode.E);
        Assert.False(flag.ButtonState);
        Assert.Null(State(button));

        // Moving the transform directly puts the player inside the trigger. Two frames let the
        // entry register before E is pressed.
        player.transform.position = new Vector3(0, 0.5f, 0);
        Run(2);
        Run(1, KeyCode.E);
        Assert.True(flag.ButtonState);
        Assert.Equal("ButtonUp", State(button));
        Run(1);
        Run(1, KeyCode.E);
        Assert.False(flag.ButtonState);
        Assert.Equal("ButtonDown", State(button));
    }

    /// <summary>
    /// Creates an inactive object with an Animator, used as the target that a trigger switches on.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var obj = new GameObject(name);
        obj.AddComponent<Animator>();
        obj.SetActive(false);
        return obj;
    }

    [Fact]
    public void DeathZoneResetsThePlayerAndDestroysTheRest()
    {
        Box(10, -3, 10, 1).AddComponent<DeathZoneAction>();
        GameObject player = Player(10, -1.5f);
        GameObject crate = Crate(12, -2);
        Run(3);
        // A destroyed object compares equal to null, so this confirms the crate was destroyed and
        // not just moved.
        Assert.True(crate == null);
        // The player is not destroyed but moved back to x = 0, with y just at or below 0.
        Assert.Equal(0, player.transform.position.x);
        Assert.InRange(player.transform.position.y, -0.1f, 0);
    }

    [Fact]
    public void TrapPlatformDropsThePlayerAfterItsDelay()
    {
        GameObject trap = Box(0, 0, 3, 1);
        trap.AddComponent<Animator>();
        GameObject player = Player(0, 1.5f);
        Add<TrapPlatform>(trap, "delay", 0.5f, "Player", player, "clip", new AudioClip("trap"));
        // Twenty frames are 0.4 s, still short of the 0.5 s delay, so the platform stays solid.
        Run(20);
        Assert.True(trap.GetComponent<Collider2D>().enabled);
        // By 0.6 s the delay has passed: the trap plays Lag, plays its clip through the player's
        // AudioSource and disables its collider.
        Run(10);
        Assert.Equal("Lag", State(trap));
        Assert.Equal("trap", player.GetComponent<AudioSource>().playedClips[0].name);
        Assert.False(trap.GetComponent<Collider2D>().enabled);
        // Twenty more frames, 0.4 s, and the collider is enabled again.
        Run(20);
        Assert.True(trap.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void ShowsWhileASolidBoxIsInside()
    {
        GameObject shown = Hidden("shown");
        // The shown object stays active only while the crate overlaps the trigger and is hidden
        // again once the crate leaves.
        Add<ActiveTrigger>(Box(0, 0, 2, 2, true), "obj", shown);
        GameObject crate = Crate(5, 0);
        Run(1);
        Assert.False(shown.activeSelf);
        crate.transform.position = new Vector3(0, 0, 0);
        Run(1);
        Assert.True(shown.activeSelf);
        crate.transform.position = new Vector3(5, 0, 0);
        Run(1);
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void KeyShowsItsObjectsAndGoes()
    {
        GameObject first = Hidden("first"), second = Hidden("second");
        GameObject key = Box(0, 1, 0.5f, 0.5f, true);
        Add<KeyDestroy>(key, "obj1", first, "obj2", second);
        // A crate over the key does nothing. Only the player shows both objects and destroys the
        // key.
        Crate(0, 1);
        Run(2);
        Assert.False(first.activeSelf);
        Player(0, 1);
        Run(2);
        Assert.True(first.activeSelf && second.activeSelf);
        Assert.True(key == null);
    }

    [Fact]
    public void ABoxShowsTheSpareCube()
    {
        GameObject spare = Hidden("spare");
        Add<SecretCubeTrigger>(Box(0, 0, 1, 1, true), "spareCube", spare);
        // The reverse case: the player does not trigger it, and only a crate shows the spare cube.
        Player(0, 0);
        Run(1);
        Assert.False(spare.activeSelf);
        Crate(0, 0);
        Run(1);
        Assert.True(spare.activeSelf);
    }

    [Fact]
    public void ABoxBreaksThePlatform()
    {
        GameObject platform = Box(20, 20, 1, 1);
        Box(0, 0, 1, 1, true).AddComponent<trigger>().platform = platform;
        Crate(0, 0);
        Run(1);
        Assert.True(platform == null);
    }

    [Fact]
    public void ThePlayerShowsTheFinalPicture()
    {
        GameObject picture = Hidden("picture");
        Box(0, 0, 1, 1, true).AddComponent<finalTrgger>().spr = picture;
        // A crate leaves the picture hidden. Only the player shows it.
        Crate(0, 0);
        Run(1);
        Assert.False(picture.activeSelf);
        Player(0, 0);
        Run(1);
        Assert.True(picture.activeSelf);
    }

    [Fact]
    public void AnimationTriggerShowsOrHidesAndReversesOnLeaving()
    {
        GameObject player = Player(-5, 0);
        GameObject door = Hidden("door"), lamp = new GameObject("lamp");
        lamp.AddComponent<Animator>();
        // The door trigger sets value true and OnOnlyWhenInside, so entering shows the door, plays
        // open and plays hiss through the player's AudioSource.
        Add<TriggerAnimation>(Box(0, 0, 1, 1, true), "anim_object", door, "name_anim", "open", "name_anim2", "close",
            "value", true, "time_anim", 0.5f, "OnOnlyWhenInside", true, "Player", player, "clip", new AudioClip("hiss"));
        Add<TriggerAnimation>(Box(10, 0, 1, 1, true), "anim_object", lamp, "name_anim", "fade", "time_anim", 0.5f, "Player", player);
        Run(1);
        player.transform.position = new Vector3(0, 0, 0);
        Run(1);
        Assert.True(door.activeSelf);
        Assert.Equal("open", State(door));
        Assert.Equal("hiss", player.GetComponent<AudioSource>().playedClips[0].name);
        // Leaving plays the second animation, close.
        player.transform.position = new Vector3(-5, 0, 0);
        Run(1);
        Assert.Equal("close", State(door));
        // Thirty frames are 0.6 s, longer than time_anim, after which the door is hidden.
        // Re-entering shows it again.
        Run(30);
        Assert.False(door.activeSelf);
        player.transform.position = new Vector3(0, 0, 0);
        Run(1);
        Assert.True(door.activeSelf);

        // The lamp trigger sets neither value nor OnOnlyWhenInside. Entering plays fade, and the
        // lamp is deactivated once time_anim has passed.
        player.transform.position = new Vector3(10, 0, 0);
        Run(1);
        Assert.Equal("fade", State(lamp));
        Assert.True(lamp.activeSelf);
        Run(30);
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void BoxPlateSwitchesItsObjectOrAnimation()
    {
        GameObject wall = new GameObject("wall"), gate = Hidden("gate");
        GameObject[] plates = { Box(0, 0, 1, 1, true), Box(5, 0, 1, 1, true) };
        foreach (GameObject plate in plates)
        {
            plate.AddComponent<SpriteRenderer>();
        }
        // With off_object, the plate turns purple and hides its object while a crate sits on it.
        Add<TriggerGetBox>(plates[0], "green_sprite", new Sprite("green"), "purple_sprite", new Sprite("purple"), "obj", wall, "action", "off_object");
        Add<TriggerGetBox>(plates[1], "green_sprite", new Sprite("green"), "purple_sprite", new Sprite("purple"), "obj", gate, "action", "anim_object", "value1", "gate_open");
        GameObject crate = Crate(0, 0);
        Run(1);
        Assert.Equal("purple", plates[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(wall.activeSelf);
        // Moving the crate to the second plate turns the first plate green, shows the wall again
        // and opens the gate with not_work cleared.
        crate.transform.position = new Vector3(5, 0, 0);
        Run(1);
        Assert.True(wall.activeSelf);
        Assert.Equal("green", plates[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("gate_open", State(gate));
        Assert.True(gate.GetComponent<Animator>().GetBool("not_work") == false);
        // Once no crate rests on the gate plate, not_work is set.
        crate.transform.position = new Vector3(20, 0, 0);
        Run(1);
        Assert.True(gate.GetComponent<Animator>().GetBool("not_work"));
    }

    [Fact]
    public void LevelStartFadesOff()
    {
        GameObject fader = Hidden("fader");
        fader.SetActive(true);
        Add<FadeOff>(new GameObject("start"), "Fader", fader);
        Run(1);
        Assert.Equal("Fader_off", State(fader));
        // After 46 frames, 0.92 s, the fader is still active. Five more frames, reaching 1.02 s,
        // deactivate it.
        Run(45);
        Assert.True(fader.activeSelf);
        Run(5);
        Assert.False(fader.activeSelf);
    }

    [Fact]
    public void NextLevelFadesAndLoadsSceneOne()
    {
        GameObject fade = Hidden("fade"), deathZone = Box(0, -10, 10, 1);
        Add<NextSceneTrigger>(Box(0, 0, 1, 2, true), "Fade", fade, "DeathZone", deathZone);
        Player(0, 0);
        // On entry the trigger disables the death zone's collider and starts Fader_on, but no
        // scene is loaded yet, so the index stays -1.
        Run(1);
        Assert.False(deathZone.GetComponent<Collider2D>().enabled);
        Assert.Equal("Fader_on", State(fade));
        Assert.Equal(-1, SceneManager.loadedSceneIndex);
        // Fifty frames, 1 s, later scene index 1 has been loaded.
        Run(50);
        Assert.Equal(1, SceneManager.loadedSceneIndex);
    }

    [Fact]
    public void UISpriteShowsTheGivenSprite()
    {
        GameObject icon = UI("icon");
        var sprite = new Sprite("s_Shot");
        // NewSpriteId sets the Image's sprite directly, so no frame has to run before the check.
        icon.AddComponent<UISpriteAT>().NewSpriteId(sprite);
        Assert.Same(sprite, icon.GetComponent<Image>().sprite);
    }

    [Fact]
    public void CharacterFacesThePlayer()
    {
        GameObject player = Player(-3, 0);
        GameObject yunna = Box(0, 0, 0);
        Add<yunnaScript>(yunna, "Player", player);
        Run(1);
        // Yunna's x scale becomes -1 with the player on the left and 1 with the player on the
        // right.
        Assert.Equal(-1, yunna.transform.localScale.x);
        player.transform.position = new Vector3(3, 0, 0);
        Run(1);
        Assert.Equal(1, yunna.transform.localScale.x);
    }
}
