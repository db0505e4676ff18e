using UnityEngine;
using Xunit;
using static Level;

public class SwitchTests : SceneTest
{
    [Fact]
    public void Job18_ButtonTogglesOnlyWithThePlayerInside()
    {
        Box(0, -1, 20, 1);
        GameObject player = Player(-5, 0.5f);
        GameObject button = Box(0, 0.5f, 1, 2, true);
        button.AddComponent<Animator>();
        ButtonOnFlag flag = button.AddComponent<ButtonOnFlag>();
        Run(5);
        Run(1, KeyCode.E);
        Assert.False(flag.ButtonState);
        Assert.Null(State(button));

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
}
