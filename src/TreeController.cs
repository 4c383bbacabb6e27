/*
 * Builds a 256 by 256 grid of Tree objects from a mask texture and runs a timed fire simulation
 * over it. Awake reads the red channel of each mask pixel to decide whether a cell starts alive or
 * empty. Ignite puts delayed actions into the shared events list. Update counts that list down
 * each frame and runs each action whose timer falls below zero. Extinguish and ExtinguishFromHeli
 * clear fire from a single cell or from a disc of cells.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TreeController : MonoBehaviour {

    public Tree[,] Trees;
    public List<TreeEvent> events = new List<TreeEvent>();
    private int width = 256;
    private int height = 256;

    #region MonoBehaviour Methods

    // Use this for initialization
    void Awake() {
        
        // The TreeMask texture must be loadable from Resources and readable, with at least width
        // times height pixels, or the lookups below fail.
        Texture2D treeMask = Resources.Load("TreeMask") as Texture2D;
        Color32[] pixels = treeMask.GetPixels32();

        Trees = new Tree[width, height];

        for (int k = 0; k < width; k++)
        {
            for (int i = 0; i < height; i++)
            {
                Trees[k, i] = new Tree();

                // Pixels are read row by row, so k is the column and i the row. A red value above
                // 200 of 255 makes a tree: r = 255 is alive, r = 128 is NonExisting.
                if (pixels[k + i*width].r > 200)
                {
                    Trees[k, i].InitTree(new Vector2(k, i), TreeState.Alive, .1f);
                }
                else
                {
                    Trees[k, i].InitTree(new Vector2(k, i), TreeState.NonExisting, .1f);
                }
            }
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        events.ForEach(e => e.timeToEvent -= Time.deltaTime);

        // Expired actions run from the copy made by FindAll, and only afterwards does RemoveAll
        // drop those same expired entries.
        events.FindAll(e => e.timeToEvent < 0).ForEach(e => e.Action());

        events.RemoveAll(e => e.timeToEvent < 0);
    }

    #endregion

    public void Ignite(int x, int y)
    {
        // Events are scheduled only when the tree reports that it actually caught fire: spreading
        // after 1 second, death after 12.
        if(Trees[x,y].Ignite())
        {
            // Events left from an earlier fire of this tree are dropped.
            events.RemoveAll(e => e.x == x && e.y == y);
            events.Add(
                new TreeEvent()
                {
                    timeToEvent = 1f,
                    x = x,
                    y = y,
                    Action = () => Trees[x,y].SpreadFire()
                }
                );

            events.Add(
                new TreeEvent()
                {
                    timeToEvent = 12f,
                    x = x,
                    y = y,
                    Action = () => Trees[x, y].Die()
                }
                );
        }
    }

    public void ExtinguishFromHeli(Vector3 position, int radius)
    {
        for (int k = -radius; k <= radius; k++)
        {
            for (int i = -radius; i <= radius; i++)
            {
                // A cell is hit when i² + k² ≤ radius². For radius 2, offset (1,1) gives 2 and is
                // hit, while (2,1) gives 5 and is skipped.
                if (Math.Abs(i) * Math.Abs(i) + Math.Abs(k) * Math.Abs(k) <= radius*radius)
                {
                    // World x and z are truncated to grid x and y.
                    Extinguish((int)position.x + k, (int)position.z + i);
                }
            }
        }
    }

    public void Extinguish(int x, int y)
    {
        // Cells of the disc that fall outside the grid are ignored.
        if(x >= 0 && x < Trees.GetLength(0) && y >= 0 && y < Trees.GetLength(1))
            Trees[x, y].Extinguish();
    }
}

/// <summary>
/// Holds one delayed action for a grid cell. The cell coordinates let Ignite find and drop earlier
/// events for that cell.
/// </summary>
public class TreeEvent
{
    public float timeToEvent;
    public int x;
    public int y;
    public Action Action;
}
