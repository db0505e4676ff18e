/*
 * Drives the player controller through whole simulated frames and checks where the player ends up,
 * which way it faces, its animation state and its public flags. Each test builds a small scene,
 * lets it settle for a few keyless frames, then holds keys with Run for a set number of 0.02 s
 * frames. Running, jumping, jump locking, pushing and pulling a crate, and hanging from a ledge
 * are each checked in turn.
 */
using UnityEngine;
using Xunit;
using static Level;

public class PlayerTests : SceneTest
{
    [Fact]
    public void RunsAndFacesEachWay()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        PlayerGo go = player.GetComponent<PlayerGo>();
        // Twenty keyless frames let the player settle onto the ground before any input, so the
        // first key press starts from a grounded idle state.
        Run(20);
        Assert.Equal("player_idle", go.AnimationState);
        Run(50, KeyCode.D);
        // Fifty frames of D are 1 s, so the 4.4 to 4.6 range means about 4.5 units per second.
        // Fifty frames of A then bring the player back near x = 0.
        Assert.InRange(player.transform.position.x, 4.4f, 4.6f);
        Assert.Equal(1, player.transform.localScale.x);
        Assert.True(go.right_or_not);
        Assert.Equal("player_run", State(player));
        Run(50, KeyCode.A);
        Assert.InRange(player.transform.position.x, -0.1f, 0.1f);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.False(go.right_or_not);
        // Two keyless frames are enough for the animation to return to idle once movement stops.
        Run(2);
        Assert.Equal("player_idle", State(player));
    }

    [Fact]
    public void JumpsFallsAndLands()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        PlayerGo go = player.GetComponent<PlayerGo>();
        Run(20);
        Run(1, KeyCode.Space);
        // The jump sets the vertical velocity straight to jumpForce on the same frame that Space
        // is held, and the player is no longer grounded.
        Assert.Equal(go.jumpForce, player.GetComponent<Rigidbody2D>().velocity.y, 1);
        Assert.Equal("player_start_jump", State(player));
        Assert.False(go._isGrounded);
        float top = 0;
        string seen = "";
        // The loop stops at 80 frames at most. The i > 5 guard keeps a grounded reading in the
        // first frames after takeoff from ending the loop before the player has risen and fallen.
        for (int i = 0; i < 80 && !(go._isGrounded && i > 5); i++)
        {
            Run(1);
            top = System.Math.Max(top, player.transform.position.y);
            seen += State(player) + " ";
        }
        // Starting from y = 0.5, the peak must lie between 2.2 and 2.8.
        Assert.InRange(top, 2.2f, 2.8f);
        Assert.Contains("player_fall", seen);
        Assert.Equal("player_landing", State(player));
        Run(5);
        Assert.True(go._isGrounded);
        Assert.InRange(player.transform.position.y, 0.49f, 0.51f);
    }

    [Fact]
    public void NoJumpInTheAirOrWhileJumpLocked()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(0, 0.5f);
        PlayerGo go = player.GetComponent<PlayerGo>();
        Run(20);
        // While jumpLock is set, Space leaves the player on the ground.
        go.jumpLock = true;
        Run(1, KeyCode.Space);
        Assert.True(go._isGrounded);
        go.jumpLock = false;
        // A frame without keys between the two Space holds makes the second one a separate press.
        Run(1);
        Run(1, KeyCode.Space);
        Run(15);
        float vy = player.GetComponent<Rigidbody2D>().velocity.y;
        // Fifteen frames after takeoff the player is airborne, so Space must not add lift. Gravity
        // keeps lowering the velocity instead.
        Run(1, KeyCode.Space);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y < vy);
    }

    [Fact]
    public void PushesThenPullsABoxAndLetsGo()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(0, 1);
        PlayerGo go = player.GetComponent<PlayerGo>();
        // Fixed speeds of ±3.6 make the pull speed checked below exactly predictable.
        go.speed_positive = 3.6f;
        go.speed_negative = -3.6f;
        GameObject crate = Crate(1.5f, 0.5f);
        Run(5);
        Run(20, KeyCode.D);
        Assert.Equal("player_push", State(player));
        Assert.True(crate.transform.position.x > 1.6f);
        Run(2, KeyCode.LeftShift);
        float x = crate.transform.position.x;
        Run(20, KeyCode.LeftShift, KeyCode.A);
        Assert.Equal("player_pull", State(player));
        Assert.Equal(player.transform, crate.transform.parent);
        // Holding Shift while moving away halves the backward speed to -1.8. The crate is parented
        // to the player, which keeps facing right.
        Assert.Equal(-1.8f, go.speed_negative);
        // Twenty frames at 1.8 units per second move the crate back 0.72, inside the 0.64 to 0.8
        // window.
        Assert.InRange(crate.transform.position.x, x - 0.8f, x - 0.64f);
        Assert.Equal(1, player.transform.localScale.x);
        // Releasing Shift unparents the crate, makes its body dynamic again and restores both
        // speeds.
        Run(1, KeyCode.A);
        Assert.Null(crate.transform.parent);
        Assert.False(crate.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(3.6f, go.speed_positive);
        Assert.Equal(-3.6f, go.speed_negative);
    }

    [Fact]
    public void HangsOnALedgeThenClimbsOrDrops()
    {
        Box(0, -0.5f, 40, 1);
        GameObject player = Player(0, 1);
        PlayerGo go = player.GetComponent<PlayerGo>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // A small trigger box tagged PointClimb marks the ledge that the player grabs while
        // walking right.
        Box(2.5f, 1.9f, 0.2f, 0.2f, true, "PointClimb");
        Run(5);
        Run(40, KeyCode.D);
        Assert.Equal("player_holds_on", State(player));
        // On catching the ledge the player snaps to a fixed spot, gravity is turned off and
        // keyboard movement is disabled.
        Assert.Equal(2.19f, player.transform.position.x, 3);
        Assert.Equal(1.01f, player.transform.position.y, 3);
        Assert.Equal(0, body.gravityScale);
        Assert.False(go.keyboard_on);
        // Space climbs by launching upward at jumpForce and gives keyboard control back.
        Run(1, KeyCode.Space);
        Assert.Equal("player_rise", State(player));
        Assert.Equal(go.jumpForce, body.velocity.y, 1);
        Assert.True(go.keyboard_on);
        // After 80 frames the player has caught the same ledge again, which sets up the drop case.
        Run(80);
        Assert.Equal("player_holds_on", State(player));
        // S lets go instead: gravity returns to 1 while the state still reads player_rise.
        Run(1, KeyCode.S);
        Assert.Equal("player_rise", State(player));
        Assert.Equal(1, body.gravityScale);
        Assert.True(go.keyboard_on);
    }
}
