/*
 * Drives an arsonist character that picks a live tree, walks to it, sets it alight and repeats.
 * Update picks a new target whenever the current one is unset or no longer a live tree.
 * CalculateInterestMap scores every map cell, and DecideNewTarget picks the best tree in widening
 * rings. Near the target the character ignites it once the cooldown allows; otherwise Move plans a
 * grid path and follows it. Drench builds up damage until the character is removed, and the
 * ObjManager map arrays must be ready before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Pyro : MonoBehaviour
{
    ObjManager objman;

    /// <summary>
    /// (-1,-1,-1) marks no target yet; Update replans when it sees this value.
    /// </summary>
    Vector3 _Target = new Vector3(-1, -1, -1);
    Vector3 _position;

    /// <summary>
    /// Seconds since the last ignition, compared against TimeBetweenFires in whole seconds.
    /// </summary>
    float _timeSinceLastFire;
    public int TimeBetweenFires;
    public float Speed;
    public float drenchTimeToKill;
    int Width;
    int Height;
    /// <summary>
    /// Per-cell attraction score, rebuilt whenever a new target is chosen; higher is more
    /// attractive.
    /// </summary>
    float[,] _interestMap;
    List<Vector3> _wayPoints = new List<Vector3>();

    Texture2D _heightMap;

    /// <summary>
    /// Builds up across Drench calls and is never reset, so soaking need not be continuous.
    /// </summary>
    float _drenchedTimer;

    Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        animator.Play("PyroRunning");

        objman = ObjManager.ObjMan;
        Width = objman.widthHeightOfMap;
        Height = objman.widthHeightOfMap;

        _heightMap = Resources.Load("Heightmap") as Texture2D;

        _timeSinceLastFire = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _position = transform.position;
        _timeSinceLastFire += Time.deltaTime;

        // Any target that stops being a live tree, including one lit by spreading fire, triggers a
        // new choice.
        if (_Target == new Vector3(-1, -1, -1) || GetTileState(_Target) != TileState.Tree)
        {
            CalculateInterestMap();
            DecideNewTarget(0, 30);

        }

        // Within 1.5 Manhattan of the target it ignites the target cell.
        if (Mathf.Abs(_Target.x - _position.x) + Mathf.Abs(_Target.z - _position.z) < 1.5f)
        {
            // When the cooldown has not passed, it picks another target instead of waiting.
            if (_timeSinceLastFire > TimeBetweenFires)
            {
                StartFire();
            }
            else
            {

                CalculateInterestMap();
                DecideNewTarget(0, 30);
            }
        }
        else
        {
            Move();
        }
    }

    public void Drench()
    {
        // Each call adds one frame's time; once the total exceeds drenchTimeToKill the object is
        // destroyed.
        _drenchedTimer += Time.deltaTime;
        if(_drenchedTimer > drenchTimeToKill)
        {
            Destroy(this.gameObject);
        }
    }

    void DecideNewTarget(int innerRadius, int outerRadius)
    {
        // Beyond radius 100 it heads for the fixed point (50, 5, 50); starting from (0,30] and
        // widening by 20, the rings (0,30], (30,50], (50,70], (70,90] and (90,110] are tried
        // first.
        if (innerRadius > 100)
        {
            _Target = new Vector3(50, 5, 50);
            return;

        }
        float max = float.MinValue;
        int max_x = -1;
        int max_y = -1;
        int selfx = (int)_position.x;
        int selfy = (int)_position.z;

        for (int i = -outerRadius; i < outerRadius; i++)
        {
            if (selfx + i < 0 || selfx + i > _interestMap.GetLength(0) - 1) continue; // kleiner dan 0 groter dan index
            for (int j = -outerRadius; j < outerRadius; j++)
            {
                if (selfy + j < 0 || selfy + j > _interestMap.GetLength(1) - 1) continue; // kleiner dan 0 groter dan index
                // Only cells with Manhattan distance in (innerRadius, outerRadius] count; the
                // loops stop one short of +outerRadius on each axis.
                if (Math.Abs(i) + Math.Abs(j) > outerRadius || Math.Abs(i) + Math.Abs(j) <= innerRadius) continue;

                // Score is interest minus twice the distance, and only live-tree cells qualify;
                // e.g. interest 7 at distance 3 scores 1.
                if (_interestMap[selfx + i, selfy + j] - (2 * (Math.Abs(i) + Math.Abs(j))) > max && GetTileState(selfx + i, selfy + j) == TileState.Tree)
                {
                    max = _interestMap[selfx + i, selfy + j] - (2 * (Math.Abs(i) + Math.Abs(j)));
                    max_x = selfx + i;
                    max_y = selfy + j;
                }
            }
        }
        if (max_x == -1)
        {
            // No live tree in this ring, so the next ring outward is searched.
            DecideNewTarget(outerRadius, outerRadius + 20);
        }
        else
        {
            // y comes from the heightmap red byte mapped onto -10..10, as for waypoints.
            _Target = new Vector3(max_x, -10 + 20 * _heightMap.GetPixels32()[max_x + _heightMap.width * max_y].r / 255f, max_y);
        }
    }

    void StartFire()
    {
        _timeSinceLastFire = 0;
        // Ignition goes through the tree controller, which schedules the spreading.
        objman.Trees.Ignite((int)_Target.x, (int)_Target.z);
    }

    void Move()
    {
        // Remove waypoint when reached
        if (_wayPoints.Count > 0)
        {
            // Waypoints count as reached within 0.2 Manhattan distance in x and z.
            if (Mathf.Abs(_position.x - _wayPoints[0].x) +
                Mathf.Abs(_position.z - _wayPoints[0].z) < .2f) {
                _wayPoints.RemoveAt(0);
            }
        }

        // Calculate new waypoints if reached final goal
        if (_wayPoints.Count == 0)
        {
            // If at the target already, head straight for it
            if (Mathf.Abs(_position.x - _Target.x) + Mathf.Abs(_position.z - _Target.z) < 0.2f)
            {
                _wayPoints = new List<Vector3>() { _Target };
                return;
            }
            else { 
                // Path finding
                float[,] searchlist = new float[Width,Height];

                for(int i = 0; i < Width; i++) {
                    for(int j = 0; j < Height; j++) {
                        searchlist[i,j] = float.MaxValue;

                    }
                }
                PriorityQueue<Point> queue = new PriorityQueue<Point>();
                queue.Add(new ValuePriority<Point>(new Point((int)_position.x, (int)_position.z), 0));
                searchlist[(int)_position.x, (int)_position.z] = 0;

                bool done = false;
                while(queue.Count() != 0 && !done) {
                    Point current = queue.GetFirst().Value;
                    for(int i = -1; i < 2; i++) {
                        for(int j = -1; j < 2; j++) {
                            if(current.X + i < 0 || current.Y + j < 0 || current.X + i > Width - 1 || current.Y + j > Height - 1) continue;
                            if(searchlist[current.X + i, current.Y + j] == float.MaxValue) { // if not visited
                                // Step cost is 1 orthogonally or sqrt(2) diagonally, plus 0.5 for
                                // any non-tree cell, so paths prefer running through trees; e.g. a
                                // diagonal step onto open ground from cost 2 gives about 3.91.
                                float tentative_cost = (searchlist[current.X, current.Y] + Mathf.Sqrt(Math.Abs(i) + Math.Abs(j))) 
                                     + ((GetTileState(current.X + i, current.Y + j) != TileState.Tree) ? .5f : 0);
                                if(GetTileState(current.X + i, current.Y + j) == TileState.Obstacle) {
                                        // Infinite cost leaves water marked visited, and the
                                        // backtrack below never steps onto it.
                                        tentative_cost = float.PositiveInfinity;
                                }
                                searchlist[(current.X + i), (current.Y + j)] = tentative_cost;
                                if((current.X + i) == (int)_Target.x && (current.Y + j) == (int)_Target.z) {
                                    done = true;
                                }
                                // Priority is the plain accumulated cost, so cells are expanded in
                                // cost order.
                                queue.Add(new ValuePriority<Point>(new Point(current.X + i, current.Y + j), tentative_cost));
                            }
                        }
                    }
                }

                List<Vector3> list = new List<Vector3>() { _Target };

                // Backtracks from the target through the cheapest 3×3 neighbour until it reaches
                // the character's cell; bounds come from the interest map, which has the same
                // Width×Height size.
                while((int)list[list.Count - 1].x != (int)_position.x || (int)list[list.Count - 1].z != (int)_position.z) {
                    Vector3 looking_from = list[list.Count - 1];
                    float min = float.MaxValue;
                    int min_x = -1;
                    int min_y = -1;
                    for (int i = -1; i <= 1; i++)
                    {
                        if (looking_from.x + i < 0 || looking_from.x + i > _interestMap.GetLength(0) - 1) continue; // kleiner dan 0 groter dan index
                        for (int j = -1; j <= 1; j++)
                        {
                            if (looking_from.z + j < 0 || looking_from.z + j > _interestMap.GetLength(1) - 1) continue; // kleiner dan 0 groter dan index
                            if (searchlist[(int)looking_from.x + i, (int)looking_from.z + j] < min)
                            {
                                min = searchlist[(int)looking_from.x + i, (int)looking_from.z + j];
                                min_x = (int)looking_from.x + i;
                                min_y = (int)looking_from.z + j;
                            }
                        }
                    }

                    // More than 30 entries, or a cell with cost under 2, ends the walk early, so
                    // the path starts near, not at, the character.
                    if(list.Count > 30) {
                        break;
                    }
                    list.Add(new Vector3(min_x, -10 + 20 * _heightMap.GetPixels32()[min_x + _heightMap.width * min_y].r / 255f, min_y));

                    // Never get too close
                    if(min < 2)
                        break;
                }
                // Reverse the list
                list.Reverse();
                // Only the part we use
                _wayPoints = new List<Vector3>();
                // After reversing, up to 40 cells are kept, nearest first.
                _wayPoints.AddRange(list.GetRange(0, Math.Min(40, list.Count)));
            }
        }

        transform.LookAt(_wayPoints[0]);
        // Moves from the position cached at the start of Update, at Speed units per second.
        transform.position = Vector3.MoveTowards(_position, _wayPoints[0], Speed*Time.deltaTime);
    }

    void CalculateInterestMap()
    {
        // Rebuilt from scratch over the whole map on every re-target.
        _interestMap = new float[Width, Height];
        for (int i = 0; i < _interestMap.GetLength(0); i++)
        {
            for (int j = 0; j < _interestMap.GetLength(1); j++)
            {
                // Each cell starts with random jitter in [0,1]; stamps from AddInterest, including
                // those centred on neighbouring cells, add on top.
                _interestMap[i, j] += UnityEngine.Random.value;
                switch (GetTileState(i,j))
                {
                    case TileState.Tree:
                        // Trees stamp 4 plus 1 per unit of distance over an 8×8 window; fire,
                        // empty ground and water stamp -2 minus 1 per unit over 4×4; burned trees
                        // stamp -3 minus 0.5 per unit over 12×12.
                        AddInterest(i, j, 4f, 1f);
                        break;
                    case TileState.Fire:
                        AddInterest(i, j, -2f, -1f);
                        break;
                    case TileState.Neutral:
                        AddInterest(i, j, -2f, -1f);
                        break;
                    case TileState.Obstacle:
                        AddInterest(i, j, -2f, -1f);
                        break;
                    case TileState.Burned:
                        AddInterest(i, j, -3f, -0.5f);
                        break;
                }
            }
        }

        // The character's own surroundings get -10 minus 3 per unit of distance, lowering scores
        // of trees right beside it.
        AddInterest((int)_position.x, (int)_position.z, -10f, -3f);
    }

    void AddInterest(int x, int z, float centervalue, float increment)
    {
        // Window half-size d is centervalue/increment; offsets run from -ceil(d) up to below d,
        // one cell wider on the negative side. E.g. -10/-3 gives d about 3.33 and offsets -4..3;
        // each cell gains centervalue plus its Manhattan offset times increment.
        float distance = centervalue/increment;
        for (int i = (int)-Mathf.Ceil(distance); i < distance; i++)
        {
            if (x + i < 0 || x + i > _interestMap.GetLength(0) - 1) continue; // kleiner dan 0 groter dan index
            for (int j = (int)-Mathf.Ceil(distance); j < distance; j++)
            {
                if (z + j < 0 || z + j > _interestMap.GetLength(1) - 1) continue; // kleiner dan 0 groter dan index
                _interestMap[x + i, z + j] += centervalue + (Mathf.Abs(i) + Mathf.Abs(j)) * increment;
            }
        }
    }

	TileState GetTileState(Vector3 _Target)
	{
        return GetTileState((int)_Target.x, (int)_Target.z);
	}

    /// <summary>
    /// A tree's state decides the result before water is checked; x and z must lie inside the map,
    /// and the flat array is indexed x plus z times Width.
    /// </summary>
    TileState GetTileState(int x, int z)
    {
        // Decide if target object is a tree or not
        Tree tree = objman.Trees.Trees[x, z];
        if (tree != null)
        {
            switch (tree.state)
            {
                case TreeState.Alive:
                    return TileState.Tree;
                case TreeState.Burning:
                    return TileState.Fire;
                case TreeState.Dead:
                    return TileState.Burned;
            }
        }
        if (objman.allObjs[x + z * Width] is Water)
        {
            return TileState.Obstacle;
        }
        return TileState.Neutral;
    }
}
