/*
 * After the first frame, the helicopter must hold the GameController's InputHandler, and
 * damselAmount spawned damsels must exist besides the scene's own.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void StartHandsInputToTheHelicopterAndSpawnsDamsels()
    {
        Play.Load();
        Program.Run("1");
        Assert.Same(GameObject.Find("GameController").GetComponent<InputHandler>(),
            Play.Field<InputHandler>(Play.Helicopter.GetComponent<Helicopter>(), "_inputHandler"));
        Assert.Equal(GameController.instance.damselAmount + 1, Object.FindObjectsOfType<Damsel>().Length);
    }
}
