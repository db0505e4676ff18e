using UnityEngine;
using Xunit;
using static Level;

public class MachineTests : SceneTest
{
    [Fact]
    public void Job13_SensorDrivesItsConveyorAndReleasesItLater()
    {
        Box(0, -1, 40, 1);
        GameObject player = Player(-5, 0.5f);
        GameObject conveyor = Conveyor(10, 0, 12, 1, 3, 1);
        GameObject crate = Crate(5, 0.75f);
        GameObject sensor = Sensor(0, 0.5f, 2, 1, 1, "conveer", conveyor);
        Run(10);
        Assert.Equal(0, crate.GetComponent<Rigidbody2D>().velocity.x);
        player.transform.position = new Vector3(0, 0.5f, 0);
        Run(5);
        Assert.Equal(3, crate.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("on", sensor.GetComponent<SpriteRenderer>().sprite.name);
        player.transform.position = new Vector3(-5, 0.5f, 0);
        Run(40);
        Assert.Equal("off", sensor.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, crate.GetComponent<Rigidbody2D>().velocity.x);
        Run(15);
        Assert.Equal(0, crate.GetComponent<Rigidbody2D>().velocity.x);
    }
}
