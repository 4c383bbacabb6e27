/*
 * Drives the helicopter with input strings of the form "frames, inputs held", then checks its
 * position, heading, ladder, water basket and the follow camera. Hover puts it at rest at height 5
 * over a given x and z before a run.
 */
using UnityEngine;
using Xunit;

public class HelicopterTests
{
    static Helicopter Helicopter { get { return Play.Helicopter.GetComponent<Helicopter>(); } }

    [Fact]
    public void LeftStickFliesAndTurnsAlongItThenKeepsItsHeading()
    {
        Play.Load();
        Program.Run("60, Left Thumb Stick X=1");
        Assert.True(Play.Helicopter.position.x > 44);
        // Pushing only the X stick leaves z at 128 to three decimals while the helicopter turns to
        // face +x.
        Assert.Equal(128, Play.Helicopter.position.z, 3);
        Assert.True(Play.Helicopter.forward.x > 0.999f);
        Program.Run("60");
        Assert.True(Play.Helicopter.forward.x > 0.999f);
        // A stick Y of -1 moves the helicopter toward +z and turns it to face that way.
        Program.Run("60, Left Thumb Stick Y=-1");
        Assert.True(Play.Helicopter.position.z > 132);
        Assert.True(Play.Helicopter.forward.z > 0.999f);
    }

    [Fact]
    public void LadderDropsOverLadderDropTimeAndRisesAtTheSameRate()
    {
        Play.Load();
        // 30 frames give a half-dropped ladder, so a full drop takes 60 frames; the trigger holds
        // it at 1, and 30 frames without input raise it back to 0.5.
        Program.Run("30, LeftShift");
        Assert.Equal(0.5f, Helicopter.ladder.transform.localScale.y, 2);
        Program.Run("60, Left Trigger=1");
        Assert.Equal(1, Helicopter.ladder.transform.localScale.y);
        Program.Run("30");
        Assert.Equal(0.5f, Helicopter.ladder.transform.localScale.y, 2);
    }

    [Fact]
    public void BasketFillsOverWaterThenDousesFiresAndDrenchesThePyroOnLand()
    {
        Play.Load();
        // (60, 170) lies inside the lake, columns 48 to 71 and rows 158 to 181, so Space fills the
        // basket there: 60 frames give 0.5, so a full basket takes 120 frames.
        Play.Hover(60, 170);
        Program.Run("60, Space");
        Assert.Equal(0.5f, Helicopter.waterBasketLevel, 2);
        Program.Run("60, Right Trigger=1");
        // Over land with the pyro just below and a burning tree one cell away, Space pours water.
        Play.Hover(101, 128);
        GameObject.Find("Pyro").transform.position = new Vector3(101, 0, 128);
        ObjManager.ObjMan.Trees.Ignite(102, 127);
        Program.Run("10, Space");
        Assert.Equal(TreeState.Alive, ObjManager.ObjMan.Trees.Trees[102, 127].state);
        Assert.True(Helicopter.waterBasket.GetComponent<ParticleSystem>().particleCount > 0);
        Program.Run("55, Space");
        Assert.Null(GameObject.Find("Pyro"));
        // 65 frames of pouring drain 65/120 of a full basket, the same rate at which it fills.
        Assert.Equal(1 - 65 / 120f, Helicopter.waterBasketLevel, 2);
    }

    [Fact]
    public void BasketLevelStaysWithinZeroAndOneAndNothingHappensOverNothing()
    {
        Play.Load();
        Play.Hover(60, 170);
        Program.Run("150, Space");
        Assert.Equal(1, Helicopter.waterBasketLevel);
        // Off the map at x = -50 the basket neither fills nor drains.
        Play.Hover(-50, 128);
        Program.Run("30, Space");
        Assert.Equal(1, Helicopter.waterBasketLevel);
        Play.Hover(60, 128);
        // (60, 128) is dry land, so 150 frames drain the basket and the level stops at 0.
        Program.Run("150, Space");
        Assert.Equal(0, Helicopter.waterBasketLevel);
    }

    [Fact]
    public void DousingDiscTakesTheOffsetsWithinItsRadiusOnTheMap()
    {
        Play.Load();
        Program.Run("1");
        TreeController trees = ObjManager.ObjMan.Trees;
        trees.Ignite(131, 121);
        trees.Ignite(132, 121);
        for (int i = 0; i < 10; i++)
        {
            // Offset (1, 1) is √2 from the centre, inside radius 2, while (2, 1) is √5, outside
            // it. The disc around (0, 255) reaches past the map's edge and must not fail.
            trees.ExtinguishFromHeli(new Vector3(130, 0, 120), 2);
            trees.ExtinguishFromHeli(new Vector3(0, 0, 255), 2);
        }
        Assert.Equal(TreeState.Alive, trees.Trees[131, 121].state);
        Assert.Equal(TreeState.Burning, trees.Trees[132, 121].state);
    }

    [Fact]
    public void TriggersFallBackToTheirKeysOnlyWhenTheirAxesReadZero()
    {
        Play.Load();
        InputHandler input = GameObject.Find("GameController").GetComponent<InputHandler>();
        Input.keys.Add(KeyCode.LeftShift);
        Input.keys.Add(KeyCode.Space);
        // With no axes set, the held keys make each trigger read 1.
        Assert.Equal(1, input.leftTrigger);
        Assert.Equal(1, input.rightTrigger);
        Input.axes["Left Trigger"] = 0.25f;
        Input.axes["Right Trigger"] = 0.5f;
        Assert.Equal(0.25f, input.leftTrigger);
        Assert.Equal(0.5f, input.rightTrigger);
        Input.axes.Clear();
        Input.keys.Clear();
        Assert.Equal(0, input.leftTrigger);
        Assert.Equal(0, input.rightTrigger);
    }

    [Fact]
    public void CameraKeepsToTheHelicopterPlusItsOffsetAndStaysPutWithoutIt()
    {
        Play.Load();
        Play.Hover(80, 90);
        Program.Run("1");
        CameraBehaviour follow = Camera.main.GetComponent<CameraBehaviour>();
        // The camera sits at the helicopter's position (80, 5, 90) plus its three offsets.
        Assert.True(Camera.main.transform.position == new Vector3(80 + follow.xOffset, 5 + follow.yOffset, 90 + follow.zOffset));
        follow.objectToFollow = null;
        Play.Hover(10, 10);
        Program.Run("1");
        // With objectToFollow cleared, the camera stays where it was after the helicopter moves.
        Assert.True(Camera.main.transform.position == new Vector3(80 + follow.xOffset, 5 + follow.yOffset, 90 + follow.zOffset));
    }
}
