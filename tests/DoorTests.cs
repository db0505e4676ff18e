/*
 * Checks doors, the warning text and the coder pick-up in scenes built with the static Level
 * helpers. A door warns in its warning text while locked, and when unlocked it plays a clip, locks
 * the keyboard, fades out through its FaderBlack object, moves the player and fades back in. The
 * warning types its message, ignores a new one while showing and then hides. A door that needs
 * access rights refuses the coder until a chip grants them, and then the coder opens it.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Level;

public class DoorTests : SceneTest
{
    /// <summary>
    /// The warning's shown text.
    /// </summary>
    static string Said(GameObject warning) => warning.GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Names of all clips played so far by the player's AudioSource, in order and joined with
    /// spaces, so a later clip is appended to earlier ones.
    /// </summary>
    static string Played(GameObject player) => string.Join(" ", System.Linq.Enumerable.Select(player.GetComponent<AudioSource>().playedClips, clip => clip.name));

    [Fact]
    public void DoorFadesAndMovesThePlayerOrWarnsWhenLocked()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(0, 1);
        GameObject warning = Warning();
        DoorTransition door = Door(0, player, warning, new Vector2(10, 1)).GetComponent<DoorTransition>();
        GameObject fader = Get<GameObject>(door, "FaderBlack");
        door.isLocked = true;
        Run(120);
        Run(1, KeyCode.E);
        Run(50);
        // A locked door only warns; the player is not moved.
        Assert.Equal("Дверь закрыта", Said(warning));
        Assert.Equal(0, player.transform.position.x);

        door.isLocked = false;
        Run(1, KeyCode.E);
        // An E press right after the last one plays nothing; the press after 70 more Run steps
        // plays the door clip.
        Assert.Equal("", Played(player));
        Run(70);
        Run(1, KeyCode.E);
        Assert.Equal("door", Played(player));
        Assert.False(player.GetComponent<PlayerGo>().keyboard_on);
        Assert.True(fader.activeSelf);
        Assert.Equal("Fader_on", State(fader));
        Run(50);
        // After 50 Run steps the player stands at the door's target x of 10, the fader has
        // switched to Fader_off and the keyboard is back, but the fader object is still active.
        Assert.Equal(10, player.transform.position.x);
        Assert.Equal("Fader_off", State(fader));
        Assert.True(player.GetComponent<PlayerGo>().keyboard_on);
        Assert.True(fader.activeSelf);
        Run(50);
        // Only after 50 more Run steps is the fader hidden.
        Assert.False(fader.activeSelf);
    }

    [Fact]
    public void WarningTypesThenHidesAndIgnoresANewMessage()
    {
        GameObject warning = Warning();
        warning.SetActive(true);
        warning.GetComponent<WarningText>().InputText("Hi");
        Run(3);
        // Typing goes one character at a time, so three steps show only "H".
        Assert.Equal("H", Said(warning));
        warning.GetComponent<WarningText>().InputText("Other");
        Run(3);
        // The second message given while "Hi" is showing is dropped, not queued.
        Assert.Equal("Hi", Said(warning));
        Run(40);
        Assert.Equal("Hi", Said(warning));
        Run(15);
        // After about 58 Run steps the text is cleared and the warning object deactivates itself.
        Assert.Equal("", Said(warning));
        Assert.False(warning.activeSelf);

        Run(5);
        warning.SetActive(true);
        // Once the warning has hidden and is activated again, a new message is accepted.
        warning.GetComponent<WarningText>().InputText("Yes");
        Run(12);
        Assert.Equal("Yes", Said(warning));
        Run(45);
        Assert.Equal("Yes", Said(warning));
        Run(15);
        Assert.Equal("", Said(warning));
    }

    [Fact]
    public void PicksUpTheCoder()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(0, 1);
        // The coder is placed far below and disabled, standing for one the player does not yet
        // own.
        CoderTrigger coder = Coder(0, -20, player, Warning(), out _);
        coder.enabled = false;
        GameObject pickUp = PickUp(0, player, coder.gameObject);
        GameObject hint = Get<GameObject>(pickUp.GetComponent<CoderPickUp>(), "trigger_text");
        Run(2);
        Run(1, KeyCode.E);
        // E beside the pick-up plays pick_up, enables the coder, marks it in the inventory, shows
        // the hint and swaps the pick-up's sprite for one named empty.
        Assert.Equal("pick_up", Played(player));
        Assert.True(coder.enabled);
        Assert.True(player.GetComponent<inventory>().coder);
        Assert.True(hint.activeSelf);
        Assert.Equal("empty", pickUp.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void CoderIsDeniedWithoutRightsUntilTheChipThenOpensTheDoor()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(0, 1);
        GameObject warning = Warning();
        CoderTrigger coder = Coder(0, -20, player, warning, out GameObject dialogs);
        GameObject door = Door(0.5f, player, warning, new Vector2(10, 1));
        // Marks the door as a coding target of kind Door, so the coder can act on it.
        Add<coding>(door, "what_is_it", "Door");
        DoorTransition transition = door.GetComponent<DoorTransition>();
        // Locked, without rights and with a text to show, so the coder is refused and the dialogue
        // "[S]No." is started; trig is the object the refusal destroys.
        transition.isLocked = transition.notRights = transition.needText = true;
        transition.text = "[S]No.";
        transition.trig = new GameObject("trig");
        Run(2);
        Run(1, KeyCode.F);
        Run(140);
        Assert.True(transition.isLocked);
        Assert.Equal("denied", Played(player));
        Assert.Equal("Не хватает прав доступа", Said(warning));
        Assert.True(coder.needText);
        Assert.True(transition.trig == null);
        Assert.Equal("No.", dialogs.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.False(player.GetComponent<PlayerGo>().keyboard_on);

        // A chip trigger linked to the door; standing in it for 100 Run steps clears the door's
        // notRights.
        Add<chip>(Box(-3, 1, 0.5f, 0.5f, true), "door", door);
        player.transform.position = new Vector3(-3, 1, 0);
        Run(100);
        Assert.False(transition.notRights);
        player.transform.position = new Vector3(0, 1, 0);
        Run(1, KeyCode.F);
        Run(140);
        Assert.False(transition.isLocked);
        // Played accumulates, so the earlier "denied" is followed by this attempt's "access".
        Assert.Equal("denied access", Played(player));
        Assert.Equal("Дверь успешно открыта", Said(warning));
    }
}
