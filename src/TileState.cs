/// <summary>
/// Lists five possible tile states, from tree to obstacle, visible only within this assembly.
/// </summary>
internal enum TileState
{
    Tree,
    Fire,
    Burned,
    Neutral,
    Obstacle
}
