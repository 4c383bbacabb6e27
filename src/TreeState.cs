/// <summary>
/// Life cycle of a cell's tree; NonExisting marks cells with no tree.
/// </summary>
public enum TreeState { Alive, Burning, Dead, NonExisting }
