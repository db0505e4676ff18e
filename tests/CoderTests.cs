/*
 * Builds small scenes with the static Level helpers and checks the coder panel from the player's
 * side. The first test opens it with F beside a sensor, reads the sensor's packet, icons and
 * setting, sees the player's keyboard locked, then closes it with Escape. The second opens it
 * beside a platform and calls the panel's action, trigger and setting handlers directly to check
 * that each one writes into the platform's coding values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Level;

public class CoderTests : SceneTest
{
    /// <summary>
    /// Reads the sprite of the Image on the GameObject held in the coder's named field; the tests
    /// compare only its name.
    /// </summary>
    static Sprite Icon(CoderTrigger coder, string field) => Get<GameObject>(coder, field).GetComponent<Image>().sprite;

    [Fact]
    public void CoderAtASensorShowsItsPacketAndIcons()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        GameObject sensor = Sensor(1, 0, 2, 4, 3, "conveer", null);
        // Gives the sensor a button object so the coder has something to show in its third slot,
        // which it reports as the s_OnButton icon.
        EngineLoop.Set(sensor.GetComponent<c_Datchik>(), "ButtonObject", new GameObject("button").AddComponent<ButtonOnFlag>().gameObject);
        CoderTrigger coder = Coder(50, 50, player, Warning(), out GameObject dialogs);
        Run(10);
        Assert.False(Get<GameObject>(coder, "coderUI").activeSelf);
        Run(20, KeyCode.F);
        Assert.True(Get<GameObject>(coder, "coderUI").activeSelf);
        Assert.True(Get<GameObject>(coder, "DatchikPacket").activeSelf);
        Assert.False(Get<GameObject>(coder, "GunPacket").activeSelf);
        Assert.Equal("s_Conveer", Icon(coder, "UI_Volue1").name);
        Assert.Equal("s_OnButton", Icon(coder, "UI_Volue3").name);
        // The sensor's 4 from its Sensor call shows up as the text of the setting field.
        Assert.Equal("4", Get<TMP_InputField>(coder, "UI_Volue2").text);
        Assert.False(player.GetComponent<PlayerGo>().keyboard_on);

        Run(20, KeyCode.Escape);
        Assert.False(Get<GameObject>(coder, "coderUI").activeSelf);
        // Closing the panel leaves the coder where it was built, at x 50.
        Assert.Equal(50, coder.transform.position.x);
        Assert.True(player.GetComponent<PlayerGo>().keyboard_on);
    }

    [Fact]
    public void ButtonsAndTheSettingFieldProgramTheObject()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(0, 1);
        coding code = Platform<c_MoveHorizont>(1, 0.6f, 1, 1, 2, 2).GetComponent<coding>();
        CoderTrigger coder = Coder(50, 50, player, Warning(), out _);
        TMP_InputField field = Get<TMP_InputField>(coder, "UI_Volue2");
        Run(5);
        Run(20, KeyCode.F);
        Assert.True(Get<GameObject>(coder, "PlatformMoveHorizontalPacket").activeSelf);
        Assert.Equal("s_MoveHorizontal", Icon(coder, "UI_Volue1").name);
        // These handlers are called directly rather than through clicks, so their arguments are
        // what land in volue1 and volue3.
        coder.GetIdActionCodeObject(3);
        coder.GetIdTriggerCodeObject(1);
        Assert.Equal(3, code.volue1);
        Assert.Equal(1, code.volue3);
        // Each tuple is the text typed, what the field shows afterwards and the volue2 kept: -9 is
        // stored, 10 is cleared and -9 stays, 9 is stored, then -10, "x" and an empty text are
        // each cleared and 9 stays.
        foreach (var (typed, shown, kept) in new[] { ("-9", "-9", -9), ("10", "", -9), ("9", "9", 9), ("-10", "", 9), ("x", "", 9), ("", "", 9) })
        {
            field.text = typed;
            coder.GetIdSettingCodeObject();
            Assert.Equal(shown, field.text);
            Assert.Equal(kept, code.volue2);
        }
    }
}
