/*
 * Owns the tree grid and a list of timed events that drive fire spread. Start copies the flat tree
 * array into a 2D grid and lights one cell. Ignite schedules the first spread, and Update counts
 * every event down and runs those that expire.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TreeContoller : MonoBehaviour {
    public Tree[,] Trees;
    public List<TreeEvent> events;
    private ObjManager objman;

	// Use this for initialization
	void Start () {
        objman = ObjManager.ObjMan;
        this.Trees = new Tree[objman.widthHeightOfMap, objman.widthHeightOfMap];
        for (int idx = 0; idx < objman.treeObjs.Length; idx++)
        {
            if (objman.treeObjs[idx] == null) { continue; }
            // The flat index maps to x = idx mod size, y = idx div size; e.g. size 256 and idx 513
            // give (1, 2).
            this.Trees[idx % objman.widthHeightOfMap, idx / objman.widthHeightOfMap] = objman.treeObjs[idx];
        }
        this.events = new List<TreeEvent>();

        this.Ignite(241, 241);
	}

    public void Ignite(int x, int y)
    {
        Tree tree = this.Trees[x,y];
        if (tree.Ignite())
        {
            // The first spread waits 1/FireSpreadChance units; chance 0.25 gives 4 units, which is
            // 0.5 s at the 8× clock.
            events.Add(new TreeEvent()
            {
                timeToEvent = 1 / tree.FireSpreadChance,
                x = x,
                y = y,
                Action = () =>
                {
                    this.Trees[x, y].SpreadFire();
                }
            });

        }
    }

    public void ExtinguishFromHeli(Vector3 position, int radius)
    {
        int x = (int) position.x;
        int z = (int) position.z;

        // Covers offsets -radius/2..radius/2 with integer division: radius 5 gives a 5×5 square,
        // radius 1 only the centre cell.
        for (int i = -radius/2; i <= radius/2; i++)
        {
            if (x+i < 0 || x+i > 255) continue;
            for (int j = -radius/2; j <= radius/2; j++)
            {
                if (z+j < 0 || z+j > 255) continue;
                Trees[x+i, z+j].Extinguish();
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	    for(int i = 0; i < events.Count; i++)
        {
            // Time runs 8 times faster here; expired events run their Action and are dropped.
            if (events[i].timeToEvent < Time.deltaTime * 8)
            {
                events[i].Action();
                events.RemoveAt(i);
                // Stepping back keeps the next event from being skipped after removal; events
                // added by an Action are appended and counted down in this same pass.
                i--;
                continue;
            }
            events[i].timeToEvent -= Time.deltaTime * 8;
        }
	}
}
