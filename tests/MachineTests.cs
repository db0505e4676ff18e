/*
 * Runs scenes built with the static Level helpers step by step and checks the machines: a sensor
 * switching a conveyor, platforms that carry, freeze, switch off, rotate and stop at walls,
 * conveyors that pass their speed to boxes and to the player, and the gun with its spawner, tube
 * and lasers. Most tests put the player on a machine, move the player away by setting its
 * position, and check what the machine does in each case. Values asserted are rigidbody
 * velocities, constraints, collider states, sprite and animator state names and fields of PlayerGo
 * and the machine scripts.
 */
using UnityEngine;
using Xunit;
using static Level;

public class MachineTests : SceneTest
{
    [Fact]
    public void SensorDrivesItsConveyorAndReleasesItLater()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(-5, 0.5f);
        GameObject conveyor = Conveyor(10, 0, 12, 1, 3, 1);
        GameObject crate = Crate(5, 0.75f);
        GameObject sensor = Sensor(0, 0.5f, 2, 1, 1, "conveer", conveyor);
        Run(10);
        // With the player away from the sensor, the conveyor leaves the crate still.
        Assert.Equal(0, crate.GetComponent<Rigidbody2D>().velocity.x);
        player.transform.position = new Vector3(0, 0.5f, 0);
        Run(5);
        // Standing in the sensor turns its sprite to on and makes the conveyor give the crate its
        // speed of 3.
        Assert.Equal(3, crate.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("on", sensor.GetComponent<SpriteRenderer>().sprite.name);
        player.transform.position = new Vector3(-5, 0.5f, 0);
        Run(40);
        // The sensor's sprite goes back to off within 40 Run steps, but the conveyor still runs,
        // and it stops the crate only within the next 15.
        Assert.Equal("off", sensor.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, crate.GetComponent<Rigidbody2D>().velocity.x);
        Run(15);
        Assert.Equal(0, crate.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void PlatformCarriesThePlayerFreezesAndStopsAtAWall()
    {
        GameObject platform = Platform<c_MoveHorizont>(0, 0, 3, 1, 2, 1);
        Box(4, 0, 1, 3);
        GameObject player = Player(0, 1.25f);
        Rigidbody2D body = platform.GetComponent<Rigidbody2D>();
        Run(26);
        Assert.InRange(platform.transform.position.x, 0.9f, 1.1f);
        // Player and platform both end near x 1, so the platform carries the player, and
        // speed_idle takes the platform's speed of 2.
        Assert.InRange(player.transform.position.x, 0.9f, 1.1f);
        Assert.Equal(2, player.GetComponent<PlayerGo>().speed_idle);
        player.transform.position = new Vector3(-10, 5, 0);
        Run(2);
        float x = platform.transform.position.x;
        Run(10);
        Assert.Equal(x, platform.transform.position.x);
        // With the player gone the platform keeps its position, is frozen with FreezeAll and gives
        // the player no more speed.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Assert.Equal(0, player.GetComponent<PlayerGo>().speed_idle);
        player.transform.position = new Vector3(x, 1.25f, 0);
        Run(100);
        // The wall at x 4 is 1 wide, so its left face is at 3.5; a platform 3 wide stopped there
        // has its centre at 2.0, and it ends with no x velocity.
        Assert.InRange(platform.transform.position.x, 1.9f, 2.0f);
        Assert.Equal(0, body.velocity.x);
        Assert.Equal(0, player.GetComponent<PlayerGo>().speed_idle);
    }

    [Fact]
    public void PlatformSwitchesOffAndBackOnOnceLeft()
    {
        // The same platform with 2 as its fourth argument switches off instead of moving once the
        // player stands on it.
        GameObject platform = Platform<c_MoveHorizont>(0, 0, 3, 2, 0, 1);
        Box(0, -6, 10, 1);
        GameObject player = Player(0, 1.25f);
        BoxCollider2D solid = platform.GetComponent<BoxCollider2D>();
        Run(2);
        Assert.True(platform.GetComponent<c_MoveHorizont>().platformOff);
        // Switched off, the platform's collider is disabled and its animator state is platformOff.
        Assert.False(solid.enabled);
        Assert.Equal("platformOff", State(platform));
        Run(20);
        Assert.False(solid.enabled);
        Run(80);
        // The player falls through onto the box at y -6, and only after the player has left does
        // the platform come back on.
        Assert.True(player.transform.position.y < -3);
        Assert.True(solid.enabled);
        Assert.Equal("platformOn", State(platform));
        Assert.False(platform.GetComponent<c_MoveHorizont>().platformOff);
    }

    [Fact]
    public void ButtonPlatformSwitchedOffAgainStaysOff()
    {
        StaysOffWhenSwitchedOffAgain<c_MoveHorizont>();
    }

    [Fact]
    public void ButtonVerticalPlatformSwitchedOffAgainStaysOff()
    {
        StaysOffWhenSwitchedOffAgain<c_MoveVert>();
    }

    /// <summary>Off on its button, on again 1.3 s after the button is let go, then off for as long as the button is on again.</summary>
    static void StaysOffWhenSwitchedOffAgain<T>() where T : Component, new()
    {
        // Both platform scripts are tested with the same call, so the shared button behaviour must
        // hold for either.
        GameObject platform = Platform<T>(0, 0, 3, 2, 0, 3);
        ButtonOnFlag button = new GameObject("button").AddComponent<ButtonOnFlag>();
        EngineLoop.Set(platform.GetComponent<T>(), "ButtonObject", button.gameObject);
        BoxCollider2D solid = platform.GetComponent<BoxCollider2D>();
        button.ButtonState = true;
        Run(2);
        Assert.False(solid.enabled);
        button.ButtonState = false;
        Run(70);
        // Let go, the button no longer holds the platform off, and within 70 Run steps its
        // collider is enabled again.
        Assert.True(solid.enabled);
        button.ButtonState = true;
        // Checked at every step, so even one step with the collider enabled while the button is on
        // fails the test.
        for (int i = 0; i < 60; i++)
        {
            Run(1);
            Assert.False(solid.enabled);
        }
    }

    [Fact]
    public void PlatformRotatesWhileTriggered()
    {
        GameObject platform = Platform<c_MoveHorizont>(0, 0, 3, 3, 10, 1);
        GameObject player = Player(0, 1.25f);
        Run(3);
        // cos 30° is about 0.866, so after 3 Run steps the platform has turned by 30 degrees.
        Assert.Equal(0.866f, platform.transform.right.x, 3);
        // While rotating only the position is frozen; after the player leaves rotation is frozen
        // too and rotate is cleared.
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, platform.GetComponent<Rigidbody2D>().constraints);
        player.transform.position = new Vector3(-10, 5, 0);
        Run(2);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, platform.GetComponent<Rigidbody2D>().constraints);
        Assert.False(platform.GetComponent<c_MoveHorizont>().rotate);
    }

    [Fact]
    public void VerticalPlatformLiftsThePlayerThenFreezes()
    {
        GameObject platform = Platform<c_MoveVert>(0, 0, 3, 1, 2, 1);
        GameObject player = Player(0, 1.25f);
        Run(26);
        Assert.InRange(platform.transform.position.y, 0.9f, 1.1f);
        // The player rises with the platform, which moves up about 1 in 26 Run steps.
        Assert.InRange(player.transform.position.y, 2.1f, 2.4f);
        player.transform.position = new Vector3(-10, 5, 0);
        Run(2);
        float y = platform.transform.position.y;
        Run(10);
        Assert.Equal(y, platform.transform.position.y);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, platform.GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void ConveyorGivesItsSpeedWhileTriggeredAndTakesItBack()
    {
        GameObject conveyor = Conveyor(0, 0, 12, 1, 3, 1);
        GameObject player = Player(-4, 1.25f);
        GameObject crate = Crate(0, 0.75f);
        Run(3);
        Assert.Equal(3, crate.GetComponent<Rigidbody2D>().velocity.x);
        // speed_positive goes from 4.5 to 7.5 while the player is on the conveyor, a rise of 3,
        // the conveyor's speed, which is also given as speed_idle; both are taken back once the
        // player leaves.
        Assert.Equal(7.5f, player.GetComponent<PlayerGo>().speed_positive);
        Assert.Equal(3, player.GetComponent<PlayerGo>().speed_idle);
        Assert.Equal("conveer_on", State(conveyor));
        player.transform.position = new Vector3(-20, 5, 0);
        Run(2);
        Assert.Equal(0, crate.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(4.5f, player.GetComponent<PlayerGo>().speed_positive);
        Assert.Equal(0, player.GetComponent<PlayerGo>().speed_idle);
        Assert.Equal("conveer_idle", State(conveyor));
    }

    [Fact]
    public void ConveyorActionTwoReversesWhenTheTriggerEnds()
    {
        // Differs from the previous test's conveyor only in its fourth argument.
        Conveyor(0, 0, 12, 2, 3, 1);
        Box(20, 0, 10, 0.5f);
        GameObject player = Player(-4, 1.25f);
        GameObject crate = Crate(0, 0.75f);
        Run(3);
        Assert.Equal(3, crate.GetComponent<Rigidbody2D>().velocity.x);
        // A crate dropped onto the running conveyor at x 4 is compared with one dropped onto the
        // plain box at x 17.
        FallsAsAFreeBox(Crate(4, 3), Crate(17, 3));
        player.transform.position = new Vector3(-20, 5, 0);
        Run(3);
        // When the trigger ends the conveyor runs backwards, giving the crate -3.
        Assert.Equal(-3, crate.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(0, player.GetComponent<PlayerGo>().speed_idle);
        FallsAsAFreeBox(Crate(-4, 3), Crate(23, 3));
    }

    /// <summary>A box dropped onto the conveyor falls and lands as one dropped beside it.</summary>
    static void FallsAsAFreeBox(GameObject crate, GameObject free)
    {
        // Vertical velocities are compared at each of 40 steps, so the conveyor must not change
        // how a box falls or lands.
        for (int i = 0; i < 40; i++)
        {
            Run(1);
            Assert.Equal(free.GetComponent<Rigidbody2D>().velocity.y, crate.GetComponent<Rigidbody2D>().velocity.y);
        }
    }

    [Fact]
    public void ConveyorActionThreeMovesItselfToAWall()
    {
        GameObject conveyor = Conveyor(0, 0, 3, 3, 2, 1);
        Box(4, 0, 1, 3);
        GameObject player = Player(0, 1.25f);
        Run(26);
        // Like the horizontal platform, this conveyor carries the player to near x 1 and stops
        // with its centre at 2.0 against the wall's left face at 3.5.
        Assert.InRange(conveyor.transform.position.x, 0.9f, 1.1f);
        Assert.InRange(player.transform.position.x, 0.9f, 1.1f);
        Run(100);
        Assert.InRange(conveyor.transform.position.x, 1.9f, 2.0f);
        Assert.Equal(0, conveyor.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void GunFiresOnceCatchesItsBoxAndTurns()
    {
        GameObject stand = new GameObject("stand");
        // The gun is a child of the stand, so turning the gun shows up on the stand's transform.
        GameObject gun = Child(stand, 0, 0, 2.908844f, 1.671551f);
        // Two trigger colliders, the second disabled, which the gun switches while catching its
        // box.
        BoxCollider2D[] colliders = { gun.GetComponent<BoxCollider2D>(), gun.AddComponent<BoxCollider2D>() };
        colliders[0].isTrigger = colliders[1].isTrigger = true;
        colliders[0].offset = new Vector2(-0.639328f, -0.1009464f);
        colliders[1].enabled = false;
        gun.AddComponent<Animator>();
        coding code = Add<coding>(gun, "what_is_it", "Gun", "volue1", 1, "volue2", 3, "volue3", 3);
        ButtonOnFlag button = new GameObject("button").AddComponent<ButtonOnFlag>();
        c_GunBox gunBox = Add<c_GunBox>(gun, "ButtonObject", button.gameObject, "can_fire", true);
        SpawnerAction spawner = Spawner(gun, Child(gun, 1.5f, 0).transform, false);
        button.ButtonState = true;
        Run(2);
        GameObject shot = Get<GameObject>(spawner, "currentObject");
        Assert.Equal("GunShot", State(gun));
        // With the button on and volue1 at 1 the gun fires one shot, moving right at 6.
        Assert.Equal(6, shot.GetComponent<Rigidbody2D>().velocity.x, 3);
        Run(5);
        Assert.Same(shot, Get<GameObject>(spawner, "currentObject"));
        // Later steps keep the same shot and can_fire stays false, so the gun fires only once.
        Assert.False(gunBox.can_fire);

        code.volue1 = 3;
        Run(1);
        Assert.True(colliders[1].enabled);
        // Setting volue1 to 3 enables the second collider and resizes the first to catch the box.
        Assert.Equal(1.871201f, colliders[0].size.x);
        shot.transform.position = new Vector3(-1.2f, 0, 0);
        Run(2);
        // A shot moved inside the catching area is destroyed, which frees the gun to fire and
        // disables the second collider.
        Assert.True(shot == null);
        Assert.True(gunBox.can_fire);
        Assert.False(colliders[1].enabled);
        code.volue1 = 1;
        Run(1);
        // Back at volue1 1 the gun fires a new shot.
        Assert.NotSame(shot, Get<GameObject>(spawner, "currentObject"));

        code.volue1 = 2;
        Run(1);
        // sin 3° is about 0.0523, so with volue1 at 2 one step turns the stand by 3 degrees.
        Assert.Equal(0.0523f, stand.transform.right.y, 3);
    }

    [Fact]
    public void SpawnerKeepsOneCopyWhileActive()
    {
        GameObject obj = Box(3, 4, 0);
        SpawnerAction spawner = Spawner(obj, obj.transform, true);
        Run(1);
        GameObject first = Get<GameObject>(spawner, "currentObject");
        // The spawner copies the object at its given transform, here at (3, 4, 0).
        Assert.Equal(new Vector3(3, 4, 0), first.transform.position);
        Run(3);
        Assert.Same(first, Get<GameObject>(spawner, "currentObject"));
        Object.Destroy(first);
        Run(2);
        GameObject second = Get<GameObject>(spawner, "currentObject");
        // The destroyed copy is replaced within 2 Run steps.
        Assert.True(second && second != first);
        spawner.active = false;
        Object.Destroy(second);
        Run(3);
        // With the spawner inactive a destroyed copy is not replaced.
        Assert.True(Get<GameObject>(spawner, "currentObject") == null);
    }

    [Fact]
    public void TubeSwallowsABoxAndTheSpawnerReplacesIt()
    {
        GameObject obj = Box(10, 10, 0);
        SpawnerAction spawner = Spawner(obj, obj.transform, false);
        GameObject tube = Box(0, 0, 1, 1);
        // A tube whose collider uses the two given sizes, first_col and second_col, and which
        // sends swallowed boxes to the spawner.
        Add<TubAction>(tube, "spawner", obj, "first_col", new Vector2(1, 1), "second_col", new Vector2(1, 1.5f));
        GameObject crate = Crate(0, 1.2f);
        Run(30);
        Assert.True(crate == null);
        Assert.Equal(10, Get<GameObject>(spawner, "currentObject").transform.position.x);
        Assert.False(tube.GetComponent<BoxCollider2D>().isTrigger);
        // After swallowing the crate the tube is solid again at first_col's size of (1, 1), and
        // the spawner's new copy stands at x 10.
        Assert.Equal(new Vector2(1, 1), tube.GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void LasersDestroyBoxesAndTheSecondFreesTheGun()
    {
        GameObject gun = new GameObject("gun");
        Add<coding>(gun);
        c_GunBox gunBox = gun.AddComponent<c_GunBox>();
        Box(0, 0, 1, 1).AddComponent<LaserDestroyer>();
        Add<LaserDestroyer2>(Box(5, 0, 1, 1), "gun", gun);
        GameObject first = Crate(0, 1), second = Crate(5, 1);
        Run(5);
        // The first laser destroys its crate at once.
        Assert.True(first == null);
        Assert.True(second.GetComponent<Animator>().GetBool("Death"));
        // The second laser starts the crate's Death animation and holds the gun from firing until,
        // within 25 Run steps, the crate is gone and can_fire is set again.
        Assert.False(gunBox.can_fire);
        Run(25);
        Assert.True(second == null);
        Assert.True(gunBox.can_fire);
    }

    [Fact]
    public void TheGunsNextBoxStartsWithoutDeath()
    {
        GameObject gun = Box(0, 0, 1, 1, true);
        gun.AddComponent<Animator>();
        Add<coding>(gun, "what_is_it", "Gun", "volue1", 1, "volue2", 3, "volue3", 3);
        ButtonOnFlag button = new GameObject("button").AddComponent<ButtonOnFlag>();
        button.ButtonState = true;
        Add<c_GunBox>(gun, "ButtonObject", button.gameObject, "can_fire", true);
        SpawnerAction spawner = Spawner(gun, Child(gun, 1.5f, 0).transform, false);
        Add<LaserDestroyer2>(Box(5, 0, 1, 10), "gun", gun);
        Run(2);
        GameObject first = Get<GameObject>(spawner, "currentObject");
        // Waits at most 100 Run steps for the first box to be destroyed at the laser.
        for (int i = 0; i < 100 && first != null; i++)
        {
            Run(1);
        }
        Run(1);
        GameObject second = Get<GameObject>(spawner, "currentObject");
        Assert.False(second == null);
        // The next box starts without the Death flag of the one before, and keeps it off until it
        // reaches the laser within 30 more Run steps.
        Assert.False(second.GetComponent<Animator>().GetBool("Death"));
        Run(10);
        Assert.False(second.GetComponent<Animator>().GetBool("Death"));
        Run(30);
        Assert.True(second.GetComponent<Animator>().GetBool("Death"));
    }
}
