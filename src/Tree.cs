/*
 * Holds one map cell's tree state and moves it through Alive, Burning and Dead; a burning tree can
 * also go back to Alive by dousing. Each change is pushed to the shader bridge on ObjManager.
 * While burning, SpreadFire rolls for one neighbour to ignite and then reschedules itself through
 * the tree controller's event list.
 */
using System;
using UnityEngine;

public class Tree
{
    public TreeState state;
    public float FireSpreadChance;

    private ObjManager objman;

    private Vector2 location;

    private float dousingtime; //How long a tree has been under water helicopter
    /// <summary>
    /// Dousing time builds up across Extinguish calls and resets only when the tree goes out, so
    /// 0.15 s of total exposure is needed.
    /// </summary>
    private float totaldousingtime = .15f; //How long a tree has to be under water helicopter

    public void InitTree(Vector2 loc,TreeState State, float firespreadchance)
    {
        objman = ObjManager.ObjMan;
        state = State;
        location = loc;
        FireSpreadChance = firespreadchance;
    }

    void Start(){}

    public bool Ignite()
    {
        if (state == TreeState.Alive)
        {
            // Only a live tree ignites, and the true result lets the caller schedule spreading
            // just once.
            state = TreeState.Burning;
            objman.treestateToShader.setTreeState(state, location);
            return true;
        }
        return false;
    }

    public void Extinguish()
    {
        if (state == TreeState.Burning)
        {
            dousingtime += Time.deltaTime;

            //Extinguish the tree if it has been under water longer than the total dousingtime
            if (dousingtime > totaldousingtime)
            {
                dousingtime = 0;
                state = TreeState.Alive;
                objman.treestateToShader.setTreeState(state, location);
            }
        }
    }

    public void Die()
    {
        if(state == TreeState.Burning)
        {
            state = TreeState.Dead;
            objman.treestateToShader.setTreeState(state, location);
        }
    }

    public void SpreadFire()
    {
        if (state == TreeState.Burning)
        {
            float fireSpread = UnityEngine.Random.value;
            int i;
            // One roll in [0,1] is spent across the eight neighbours: orthogonal ones take
            // FireSpreadChance each, diagonals that divided by 1.414. E.g. chance 0.1 and roll
            // 0.35 go negative at index 3, the left neighbour; the overall spread chance is about
            // 6.83 times the chance, capped at 1.
            for (i = 0; i < 8; i++)
            {
                if (i<4)
                    fireSpread -= FireSpreadChance;
                else
                    fireSpread -= FireSpreadChance/1.414f;
                if (fireSpread < 0)
                {
                    break;
                }
            }
            if(fireSpread <0)
            {
                int[] x = { 0, 0, 1, -1, 1, 1, -1, -1 };
                int[] y = { 1, -1, 0, 0, 1, -1, 1, -1 };
                if ((int)location.x + x[i] >= 0 && (int)location.x + x[i] < objman.widthHeightOfMap && (int)location.y + y[i] >= 0 && (int)location.y + y[i] < objman.widthHeightOfMap)
                {
                    objman.Trees.Ignite((int)location.x + x[i], (int)location.y + y[i]);
                }

            }

            // Whether or not fire spread, another roll is queued one event-time unit later while
            // the tree keeps burning.
            objman.Trees.events.Add(new TreeEvent()
            {
                timeToEvent = 1,
                x = (int)location.x,
                y = (int)location.y,
                Action = () =>
                {
                    objman.Trees.Trees[(int)location.x, (int)location.y].SpreadFire();
                }
            });
        }
    }
}
