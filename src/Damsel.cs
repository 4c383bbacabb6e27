/*
 * Moves a wandering character across the square tile map one short leg at a time, steering away
 * from burning cells and removing it if it stands on one. Update calls Move each frame unless a
 * ladder trigger is overlapping. Move picks a low-cost cell in the 7×7 window around the character
 * and runs a grid best-first search from the current cell toward it. It then walks the resulting
 * cost field back into a waypoint list and steps along it. Both phases classify cells through
 * GetTileState, which reads the tree grid and the flat object array on the shared ObjManager, so
 * those must be built before the first Update.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Damsel : MonoBehaviour
{
    ObjManager objman;

    public float Speed;
    /// <summary>
    /// Width and Height are both set from the single map size; Width is also the row stride for the
    /// flat object array.
    /// </summary>
    int Width;
    int Height;
    Texture2D _heightMap;
    /// <summary>
    /// Pending path cells, nearest first; the front entry is dropped once reached, and an empty
    /// list makes Move plan again.
    /// </summary>
    List<Vector3> _wayPoints = new List<Vector3>();
    /// <summary>
    /// Cleared while a ladder-tagged trigger overlaps, so the character holds still; Update still
    /// checks for fire.
    /// </summary>
    bool Moving = true;

    // Use this for initialization
    void Start()
    {
        objman = ObjManager.ObjMan;
        Width = objman.widthHeightOfMap;
        Height = objman.widthHeightOfMap;

        // The heightmap's red channel supplies the y of each planned point; see the height formula
        // in Move.
        _heightMap = Resources.Load("Heightmap") as Texture2D;
    }

    // Update is called once per frame
    void Update()
    {
        if(Moving)
            Move();

        // The cell is found by truncating x and z; a burning tree there destroys the character.
        if(GetTileState(this.transform.position) == TileState.Fire) {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider c) {
        if(c.gameObject.tag == "Ladder") {
            Moving = false;
        }
    }

    void OnTriggerExit(Collider c) {
        if(c.gameObject.tag == "Ladder") {
            Moving = true;
        }
    }

    void Move()
    {
        // Remove waypoint when reached
        if(_wayPoints.Count > 0) {
            // A waypoint counts as reached within 0.2 Manhattan distance in x and z; y is ignored.
            if(Mathf.Abs(transform.position.x - _wayPoints[0].x) +
                Mathf.Abs(transform.position.z - _wayPoints[0].z) < .2f) {
                _wayPoints.RemoveAt(0);
            }
        }

        // Calculate new waypoints if reached final goal
        if(_wayPoints.Count == 0) {

            // Cost grid for the 7×7 window; index 3 on each axis is the character's own cell, so
            // index k maps to map offset k-3.
            float[,] SurroundingsList = new float[7,7];
            SurroundingsList[3,3] = 10000; // Avoid staying at own position

            // Set new target
            for(int x = 0; x < 7; x++) {
                // Edge cells get 1.5 off their cost, favouring a move to the window's rim; corners
                // lie on two edges and get 3 off.
                SurroundingsList[0,x] -= 1.5f;
                SurroundingsList[6,x] -= 1.5f;
                SurroundingsList[x,0] -= 1.5f;
                SurroundingsList[x,6] -= 1.5f;
                for(int y = 0; y < 7; y++) {
                    // Check if within boundaries
                    int _x = (int)transform.position.x + x - 3;
                    int _y = (int)transform.position.z + y - 3;
                    if(_x < 0 || _x >= Width || _y < 0 || _y >= Height) {
                        // Off-map cells get the largest cost, so the minimum search below passes
                        // over them.
                        SurroundingsList[x,y] = float.MaxValue;
                        continue;
                    }
                    // Random jitter in [0,1] varies the choice between otherwise equal cells.
                    SurroundingsList[x,y] += UnityEngine.Random.value;
                    
                    // Try to move away from fires
                    if(GetTileState(_x, _y) == TileState.Fire) {
                        for(int i = -2; i < 3; i++) {
                            for(int j = -2; j < 3; j++) {
                                // Check if within boundaries
                                if(x + i < 0 || x + i > 6 || y + j < 0 || y + j > 6)
                                    continue;
                                // Each fire adds a penalty that falls off with Manhattan offset
                                // within two cells: +5 on the fire itself, +4 orthogonally
                                // adjacent, +3 diagonal, down to +1 at offset (2,2); penalties
                                // from several fires add up.
                                SurroundingsList[x + i, y + j] += 5 - Math.Abs(i) - Math.Abs(j);
                            }
                        }
                    }
                }
            }

            // Find the lowest cost cell
            float minVal = float.MaxValue;
            int minX = -1, minY = -1;
            for(int x = 0; x < 7; x++) {
                for(int y = 0; y < 7; y++) {
                    // The strict comparison keeps the first cell seen when costs are equal.
                    if(minVal > SurroundingsList[x,y]) {
                        minVal = SurroundingsList[x,y];
                        minX = x;
                        minY = y;
                    }
                }
            }

            // Set target waypoint
            int finX = (int)transform.position.x + minX - 3;
            int finY = (int)transform.position.z + minY - 3;
            // Height maps the red byte linearly onto -10..10: r=0 gives -10, r=255 gives 10, r=128
            // about 0.04. The pixel index is x plus row times texture width.
            Vector3 _Target = new Vector3(finX, -10 + 20 * _heightMap.GetPixels32()[finX + _heightMap.width * finY].r / 255f, finY);

            // Path finding
            float[,] searchlist = new float[Width,Height];
            
            for(int i = 0; i < Width; i++) {
                for(int j = 0; j < Height; j++) {
                    // float.MaxValue marks an unvisited cell; each cell's cost is set once, when
                    // first reached, and never lowered.
                    searchlist[i,j] = float.MaxValue;

                }
            }
            PriorityQueue<Point> queue = new PriorityQueue<Point>();
            // Best-first search from the current cell; the queue hands out the lowest priority
            // first.
            queue.Add(new ValuePriority<Point>(new Point((int)transform.position.x, (int)transform.position.z), 0));
            searchlist[(int)transform.position.x, (int)transform.position.z] = 0;

            bool done = false;
            while(queue.Count() != 0 && !done) {
                // Once more than 160 cells are waiting, it logs position and target and throws.
                if(queue.Count() > 160) {
                    Debug.Log("grote queue");
                    Debug.Log(transform.position);
                    Debug.Log(_Target);
                    throw new Exception();
                }
                Point current = queue.GetFirst().Value;
                for(int i = -1; i < 2; i++) {
                    for(int j = -1; j < 2; j++) {
                        if(current.X + i < 0 || current.Y + j < 0 || current.X + i > Width - 1 || current.Y + j > Height - 1) continue;
                        if(searchlist[current.X + i, current.Y + j] == float.MaxValue) { // if not visited
                            // Step cost is 1 orthogonally and sqrt(2) diagonally, plus 2.5 for
                            // entering a burning cell; e.g. a diagonal step onto fire from a cell
                            // at cost 3 gives about 6.91.
                            float tentative_cost = searchlist[current.X, current.Y] + Mathf.Sqrt(Math.Abs(i) + Math.Abs(j))
                                + ((GetTileState(current.X + i, current.Y + j) == TileState.Fire) ? 2.5f : 0f);
                            if(GetTileState(current.X + i, current.Y + j) == TileState.Obstacle) {
                                Debug.Log("WATER");
                                // Water cells get infinity: visited, and the backtrack below
                                // never steps onto them.
                                tentative_cost = float.PositiveInfinity;
                            }
                            searchlist[(current.X + i), (current.Y + j)] = tentative_cost;
                            // The loop ends after the current cell's neighbourhood is processed
                            // once the target cell has a cost.
                            if((current.X + i) == (int)_Target.x && (current.Y + j) == (int)_Target.z) {
                                done = true;
                            }
                            // Priority is the cost plus the Manhattan distance from the
                            // character's own position, not from the target.
                            queue.Add(new ValuePriority<Point>(new Point(current.X + i, current.Y + j), 
                                    tentative_cost + Mathf.Abs(current.X + i - transform.position.x) 
                                    + Mathf.Abs(current.Y + j - transform.position.z)));
                        }
                    }
                }
            }

            List<Vector3> list = new List<Vector3>() { _Target };

            // Walks back from the target by stepping to the cheapest cell in its 3×3 neighbourhood
            // until it reaches the character's cell; water holds infinity and unvisited cells
            // float.MaxValue, so the walk follows assigned costs.
            while((int)list[list.Count - 1].x != (int)transform.position.x || (int)list[list.Count - 1].z != (int)transform.position.z) {
                Vector3 looking_from = list[list.Count - 1];
                float min = float.MaxValue;
                int min_x = -1;
                int min_y = -1;
                for(int i = -1; i <= 1; i++) {
                    if(looking_from.x + i < 0 || looking_from.x + i > searchlist.GetLength(0) - 1) continue; // kleiner dan 0 groter dan index
                    for(int j = -1; j <= 1; j++) {
                        if(looking_from.z + j < 0 || looking_from.z + j > searchlist.GetLength(1) - 1) continue; // kleiner dan 0 groter dan index
                        if(searchlist[(int)looking_from.x + i, (int)looking_from.z + j] < min) {
                            min = searchlist[(int)looking_from.x + i, (int)looking_from.z + j];
                            min_x = (int)looking_from.x + i;
                            min_y = (int)looking_from.z + j;
                        }
                    }
                }

                // More than 30 entries ends the walk early, so the plan may begin away from the
                // character's cell.
                if(list.Count > 30) {
                    Debug.Log("lange route");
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
            // After reversing, entries run from near the character toward the target; at most the
            // first 10 are kept, and a new plan is made once they are used up.
            _wayPoints.AddRange(list.GetRange(0, Math.Min(10, list.Count)));

        }
        // Faces and moves toward the front waypoint at Speed units per second.
        transform.LookAt(_wayPoints[0]);
        transform.position = Vector3.MoveTowards(this.transform.position, _wayPoints[0], Speed*Time.deltaTime);
    }

    TileState GetTileState(Vector3 _Target)
    {
        return GetTileState((int)_Target.x, (int)_Target.z);
    }

    /// <summary>
    /// A tree's state decides the result before water is checked; water in the flat array, indexed
    /// x plus z times Width, gives Obstacle. Callers must pass coordinates inside the map.
    /// </summary>
    TileState GetTileState(int x, int z)
    {
        // Decide if target object is a tree or not
        Tree tree = objman.Trees.Trees[x, z];
        if(tree != null)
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
        if(objman.allObjs[x + z * Width] is Water)
        {
            return TileState.Obstacle;
        }
        return TileState.Neutral;
    }
}
