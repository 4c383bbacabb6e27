/*
 * Checks the fire simulation on the 256 by 256 grids that ObjManager.ObjMan holds: the pyro
 * reaching a tree and lighting it, fire spreading and then burning out, the colours painted into
 * the tree state texture, where the spawner puts trees and lake cells, spreading at the map's
 * corner, and putting fires out. The tests change grid cells or trees directly and then step
 * frames with Program.Run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FireTests
{
    static TreeController Trees { get { return ObjManager.ObjMan.Trees; } }

    [Fact]
    public void PyroWalksAroundWaterAndLightsItsTargetOnceTimeBetweenFiresHasPassed()
    {
        Play.Load();
        GridObject[] grid = ObjManager.ObjMan.allObjs;
        // allObjs is row-major with 256 cells to a row, so cell (98, 125) is index 98 + 125 * 256
        // = 32098; this builds a wall of water at x 98 from z 125 to 131.
        for (int z = 125; z <= 131; z++)
        {
            grid[98 + z * 256] = new Water();
        }
        Pyro pyro = GameObject.Find("Pyro").GetComponent<Pyro>();
        int frames = 0;
        // Steps one frame at a time until the first fire event or 600 frames, checking after each
        // frame that the pyro is not standing on a water cell.
        while (frames < 600 && Trees.events.Count == 0)
        {
            Program.Run("1");
            frames++;
            Assert.False(grid[(int)pyro.transform.position.x + (int)pyro.transform.position.z * 256] is Water);
        }
        // The first event must come after more than 180 frames of waiting and before the 600-frame
        // cap runs out.
        Assert.InRange(frames, 181, 599);
        Vector3 target = Play.Field<Vector3>(pyro, "_Target");
        Assert.Equal(TreeState.Burning, Trees.Trees[(int)target.x, (int)target.z].state);
        Assert.Equal("PyroRunning", pyro.GetComponent<Animator>().playedState);
    }

    [Fact]
    public void ThiefPlaysPyroRunning()
    {
        Play.Load();
        Program.Run("1");
        Assert.Equal("PyroRunning", GameObject.Find("Thief").GetComponent<Animator>().playedState);
    }

    [Fact]
    public void TreesComeFromTheMaskAndALitTreeSpreadsThenDiesAfter12Seconds()
    {
        Play.Load();
        Program.Run("1");
        Assert.Equal(TreeState.Alive, Trees.Trees[160, 100].state);
        Assert.Equal(TreeState.NonExisting, Trees.Trees[99, 100].state);
        Trees.Ignite(160, 100);
        // 1 + 710 frames leave the tree burning and 20 more end it, which brackets 720 frames, 12
        // seconds at 60 frames a second.
        Program.Run("710");
        Assert.Equal(TreeState.Burning, Trees.Trees[160, 100].state);
        // At least one of the four neighbours has been caught by the fire.
        Assert.Contains(new[] { Trees.Trees[159, 100], Trees.Trees[161, 100], Trees.Trees[160, 99], Trees.Trees[160, 101] }, t => t.state != TreeState.Alive);
        Program.Run("20");
        Assert.Equal(TreeState.Dead, Trees.Trees[160, 100].state);
    }

    [Fact]
    public void TreeStateTexturePaintsBurningDeadAndAliveAgain()
    {
        Play.Load();
        Program.Run("1");
        Texture2D texture = (Texture2D)ObjManager.ObjMan.treestateToShader.treesMat.GetTexture("_RenderTexture");
        // White marks a living tree, red a burning one and blue a dead one.
        Assert.Equal(Color.white, texture.GetPixel(150, 150));
        Trees.Ignite(150, 150);
        Assert.Equal(Color.red, texture.GetPixel(150, 150));
        // Ten calls to Extinguish are enough to turn a burning tree back into a living one.
        for (int i = 0; i < 10; i++)
        {
            Trees.Extinguish(150, 150);
        }
        Assert.Equal(Color.white, texture.GetPixel(150, 150));
        Trees.Ignite(150, 150);
        Trees.Trees[150, 150].Die();
        Assert.Equal(Color.blue, texture.GetPixel(150, 150));
    }

    [Fact]
    public void SpawnerPlacesTreesOnTheMaskAndMarksWaterOnTheLake()
    {
        Play.Load();
        Transform[] trees = GameObject.FindObjectsOfType<Transform>().Where(t => t.parent == GameObject.Find("HolderObj").transform).ToArray();
        Assert.InRange(trees.Length, 1000, 3000);
        Assert.All(trees, t =>
        {
            Assert.InRange(t.position.x, 99.5f, 163.5f);
            Assert.InRange(t.position.z, 95.5f, 159.5f);
            Assert.InRange(t.position.y, 0.03f, 0.04f);
            Assert.InRange(t.localScale.x, 0.8f, 1.2f);
        });
        GridObject[] grid = ObjManager.ObjMan.allObjs;
        int[] water = Enumerable.Range(0, grid.Length).Where(i => grid[i] is Water).ToArray();
        // The lake is 24 by 24 = 576 cells: columns 48 to 71 (i % 256) and rows 158 to 181 (i /
        // 256).
        Assert.Equal(24 * 24, water.Length);
        Assert.All(water, i => Assert.True(i % 256 >= 48 && i % 256 < 72 && i / 256 >= 158 && i / 256 < 182));
    }

    [Fact]
    public void SpreadStaysOnTheMapAndABurningTreeIsNotLitAgain()
    {
        Play.Load();
        Program.Run("1");
        Tree corner = Trees.Trees[255, 255];
        corner.InitTree(new Vector2(255, 255), TreeState.Alive, 1);
        Trees.Ignite(255, 255);
        Trees.Ignite(255, 255);
        // Both calls count as events, even though the second one finds the tree already burning.
        Assert.Equal(2, Trees.events.Count);
        // With a spread chance of 1 the first neighbour, (255, 256), is always picked.
        corner.SpreadFire();
        // Spreading from (255, 255) must not index past the grid's edge, and the corner tree keeps
        // burning.
        Assert.Equal(TreeState.Burning, corner.state);
    }

    [Fact]
    public void ExtinguishBringsBackOnlyABurningTreeAfterAFifteenthOfASecond()
    {
        Play.Load();
        Program.Run("1");
        Trees.Ignite(120, 120);
        Trees.Ignite(121, 120);
        Trees.Trees[121, 120].Die();
        // Eight calls each are not enough to put out (120, 120); two more are. The dead tree at
        // (121, 120) stays dead through all of them.
        for (int i = 0; i < 8; i++)
        {
            Trees.Extinguish(120, 120);
            Trees.Extinguish(121, 120);
        }
        Assert.Equal(TreeState.Burning, Trees.Trees[120, 120].state);
        Trees.Extinguish(120, 120);
        Trees.Extinguish(120, 120);
        Assert.Equal(TreeState.Alive, Trees.Trees[120, 120].state);
        Assert.Equal(TreeState.Dead, Trees.Trees[121, 120].state);
    }
}
