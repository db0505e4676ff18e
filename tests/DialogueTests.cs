using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Level;

public class DialogueTests : SceneTest
{
    [Fact]
    public void Job19_ALongPageEndsAfter240CharactersTypedOrClicked()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        CoderTrigger coder = Coder(50, 50, player, Warning(), out GameObject dialogs);
        TextMeshProUGUI text = Get<TextMeshProUGUI>(dialogs.GetComponent<TextTrigger>(), "dialog_text");
        string script = "";
        for (int i = 0; i < 300; i++)
        {
            script += (char)('a' + i % 26);
        }
        Run(5);
        dialogs.GetComponent<TextTrigger>().InputText(script);
        Run(10);
        Run(1, KeyCode.Mouse0);
        Assert.Equal(script.Substring(0, 240), text.text);
        Run(10);
        Assert.Equal(script.Substring(0, 240), text.text);
        Run(1, KeyCode.Mouse0);
        Run(4);
        Assert.NotEmpty(text.text);
        Assert.StartsWith(text.text, script.Substring(240));
    }
}
