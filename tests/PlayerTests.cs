using UnityEngine;
using Xunit;
using static Level;

public class PlayerTests : SceneTest
{
    [Fact]
    public void Job1_RunsAndFacesEachWay()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        PlayerGo go = player.GetComponent<PlayerGo>();
        Run(20);
        Assert.Equal("player_idle", go.AnimationState);
        Run(50, KeyCode.D);
        Assert.InRange(player.transform.position.x, 4.4f, 4.6f);
        Assert.Equal(1, player.transform.localScale.x);
        Assert.True(go.right_or_not);
        Assert.Equal("player_run", State(player));
        Run(50, KeyCode.A);
        Assert.InRange(player.transform.position.x, -0.1f, 0.1f);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.False(go.right_or_not);
        Run(2);
        Assert.Equal("player_idle", State(player));
    }

    [Fact]
    public void Job2_JumpsFallsAndLands()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        PlayerGo go = player.GetComponent<PlayerGo>();
        Run(20);
        Run(1, KeyCode.Space);
        Assert.Equal(go.jumpForce, player.GetComponent<Rigidbody2D>().velocity.y, 1);
        Assert.Equal("player_start_jump", State(player));
        Assert.False(go._isGrounded);
        float top = 0;
        string seen = "";
        for (int i = 0; i < 80 && !(go._isGrounded && i > 5); i++)
        {
            Run(1);
            top = System.Math.Max(top, player.transform.position.y);
            seen += State(player) + " ";
        }
        Assert.InRange(top, 2.2f, 2.8f);
        Assert.Contains("player_fall", seen);
        Assert.Equal("player_landing", State(player));
        Run(5);
        Assert.True(go._isGrounded);
        Assert.InRange(player.transform.position.y, 0.49f, 0.51f);
    }

    [Fact]
    public void Job2_NoJumpInTheAirOrWhileJumpLocked()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        PlayerGo go = player.GetComponent<PlayerGo>();
        Run(20);
        go.jumpLock = true;
        Run(1, KeyCode.Space);
        Assert.True(go._isGrounded);
        go.jumpLock = false;
        Run(1);
        Run(1, KeyCode.Space);
        Run(15);
        float vy = player.GetComponent<Rigidbody2D>().velocity.y;
        Run(1, KeyCode.Space);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y < vy);
    }
}
