/*
 * Checks rescuing damsels with the ladder, damsels moving away from fire, stopping while the
 * ladder touches them and dying when their cell burns, and the order in which PriorityQueue gives
 * values back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RescueTests
{
    [Fact]
    public void LadderTakesUpADamselAndSetsItDownAtTheBase()
    {
        Play.Load();
        Play.Hover(60, 128);
        // The ladder picks up the scene's own Damsel, leaving only the damselAmount spawned ones.
        Program.Run("150, LeftShift");
        Assert.Null(GameObject.Find("Damsel"));
        Assert.Equal(GameController.instance.damselAmount, Object.FindObjectsOfType<Damsel>().Length);
        Play.Hover(40, 128);
        // At (40, 128), the base, the carried damsel is set down and counted; 120 more frames must
        // not count it twice.
        Program.Run("90, LeftShift");
        Assert.Equal(1, GameController.instance.totalDamselsResQd);
        Program.Run("120, LeftShift");
        Assert.Equal(1, GameController.instance.totalDamselsResQd);
    }

    [Fact]
    public void DamselWalksAwayFromFire()
    {
        Play.Load();
        Program.Run("1");
        // Fire fills x 100 from z 124 to 132, two cells east of the copy placed at (98, 128);
        // after 240 frames it must have moved west past x 97.
        for (int z = 124; z <= 132; z++)
        {
            ObjManager.ObjMan.Trees.Ignite(100, z);
        }
        GameObject damsel = Object.Instantiate(GameObject.Find("Damsel"), new Vector3(98, 0, 128), Quaternion.identity);
        Program.Run("240");
        Assert.True(damsel.transform.position.x < 97);
    }

    [Fact]
    public void DamselStopsWhileTheLadderTouchesItAndDiesWhenItsCellBurns()
    {
        Play.Load();
        Transform damsel = GameObject.Find("Damsel").transform;
        Play.Hover(60, 128);
        Program.Run("58, LeftShift");
        Vector3 held = damsel.position;
        Program.Run("20, LeftShift");
        // From frame 58 the ladder is touching the damsel, so 20 more frames leave it in place;
        // once the ladder is released, it walks again.
        Assert.True(damsel.position == held);
        Program.Run("60");
        Assert.False(damsel.position == held);
        // (130.5, 0, 130.5) lies in cell (130, 130), the cell set burning next.
        damsel.position = new Vector3(130.5f, 0, 130.5f);
        ObjManager.ObjMan.Trees.Ignite(130, 130);
        Program.Run("1");
        Assert.Null(GameObject.Find("Damsel"));
    }

    [Fact]
    public void QueueHandsBackTheLowestPriorityFirstAndEqualOnesInTheirOrder()
    {
        PriorityQueue<string> queue = new PriorityQueue<string>();
        queue.Add(new ValuePriority<string>("b", 2));
        queue.Add(new ValuePriority<string>("a", 1));
        queue.Add(new ValuePriority<string>("c", 2));
        queue.Add(new ValuePriority<string>("d", 0.5f));
        // Priorities 2, 1, 2 and 0.5 come out as d, a, b, c: lowest first, and the two values at 2
        // in the order they were added.
        Assert.Equal("d a b c", string.Join(" ", Enumerable.Range(0, 4).Select(i => queue.GetFirst().Value)));
        Assert.Equal(0, queue.Count());
    }
}
