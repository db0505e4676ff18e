/*
 * Checks the dialogue box fed through TextTrigger: how a long text is split into pages and typed
 * out, how clicks move between pages, and how a TriggerSendText box starts a scripted dialogue
 * with portraits. It also checks that the player's keyboard is locked during the dialogue and
 * given back at its end, and that the trigger is removed once the player leaves it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Level;

public class DialogueTests : SceneTest
{
    [Fact]
    public void ALongPageEndsAfter240CharactersTypedOrClicked()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        CoderTrigger coder = Coder(50, 50, player, Warning(), out GameObject dialogs);
        TextMeshProUGUI text = Get<TextMeshProUGUI>(dialogs.GetComponent<TextTrigger>(), "dialog_text");
        string script = "";
        // A 300-character script cycling through a to z, so the first page and the rest are easy
        // to tell apart.
        for (int i = 0; i < 300; i++)
        {
            script += (char)('a' + i % 26);
        }
        Run(5);
        dialogs.GetComponent<TextTrigger>().InputText(script);
        Run(10);
        Run(1, KeyCode.Mouse0);
        // One click after 10 Run steps shows the whole first page at once, and that page stops at
        // 240 characters.
        Assert.Equal(script.Substring(0, 240), text.text);
        Run(10);
        // Without another click the page stays as it is and does not move on to the rest.
        Assert.Equal(script.Substring(0, 240), text.text);
        Run(1, KeyCode.Mouse0);
        Run(4);
        Assert.NotEmpty(text.text);
        // xUnit's StartsWith takes the expected start first, so this asserts that the shown text
        // is the beginning of the remaining 60 characters.
        Assert.StartsWith(text.text, script.Substring(240));
    }

    [Fact]
    public void DialoguePagesPortraitsClicksAndTheEnd()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(-5, 1);
        CoderTrigger coder = Coder(50, 50, player, Warning(), out GameObject dialogs);
        coder.needText = true;
        GameObject trigger = Box(0, 1, 1, 2, true);
        // The text has three pages split by '/': a [Y] page, an [S] page and one with no tag,
        // which the asserts below match to the portraits AutorYunna, AutorSerafim and AutorNone.
        Add<TriggerSendText>(trigger, "dialogs", dialogs, "Player", player, "text", "[Y]Hi/[S]Yo/Plain");
        TextMeshProUGUI text = dialogs.GetComponentInChildren<TextMeshProUGUI>();
        Image background = text.transform.parent.GetComponent<Image>();
        GameObject click = Get<GameObject>(dialogs.GetComponent<TextTrigger>(), "TextClick");
        Run(5, KeyCode.D);
        // Moving the player into the trigger box starts the dialogue; the D held during the next
        // steps does not move the player, which stays idle.
        player.transform.position = new Vector3(0, 1, 0);
        Run(2, KeyCode.D);
        Assert.False(player.GetComponent<PlayerGo>().keyboard_on);
        Assert.Equal("player_idle", State(player));
        // The first page is typed one character at a time, so only "H" shows at first.
        Assert.Equal("H", text.text);
        Assert.Equal("AutorYunna", background.sprite.name);
        Assert.True(background.enabled && text.enabled && click.activeSelf);
        Run(10);
        Assert.Equal("Hi", text.text);
        Run(1, KeyCode.Mouse0);
        Assert.Equal("AutorSerafim", background.sprite.name);
        Run(10);
        Assert.Equal("Yo", text.text);
        Run(1);
        Run(1, KeyCode.Mouse0);
        Assert.Equal("AutorNone", background.sprite.name);
        Run(4);
        Run(1, KeyCode.Mouse0);
        Assert.Equal("Plain", text.text);
        Run(1);
        Run(1, KeyCode.Mouse0);
        // The final click hides the background, the text and the click area and hands the keyboard
        // back.
        Assert.False(background.enabled || text.enabled || click.activeSelf);
        Assert.True(player.GetComponent<PlayerGo>().keyboard_on);
        Assert.False(coder.needText);
        player.transform.position = new Vector3(-5, 1, 0);
        Run(2);
        // Once the dialogue is over and the player has left, the trigger object is destroyed, and
        // Unity-style == null is true for it.
        Assert.True(trigger == null);
    }
}
