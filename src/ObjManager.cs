using UnityEngine;

/// <summary>
/// This script creates and initializes lists for all objects that need to be loaded in the game.
/// It also inits the tree manager, and keeps a global list of all grid objects.
/// </summary>
[ExecuteInEditMode]
public class ObjManager : MonoBehaviour {

	static ObjManager _ObjManager;
	/// <summary>
	/// Found on the main camera on first access, so the camera must carry this component.
	/// </summary>
	public static ObjManager ObjMan
	{
		get
		{
			if (_ObjManager == null)
			{
				_ObjManager = Camera.main.GetComponent<ObjManager>();
			}
			return _ObjManager;
		}
	}

	public int widthHeightOfMap;

	[HideInInspector]
    public Tree[] treeObjs;

    [HideInInspector]
    public GridObject[] allObjs;

    public TreestateToShader treestateToShader;

    public TreeController Trees;

	// Use this for initialization
	void Start (){}

    /// <summary>
    /// Both arrays are flat, widthHeightOfMap squared, indexed x + z*width.
    /// </summary>
    public void Init()
    {
        treeObjs = new Tree[widthHeightOfMap*widthHeightOfMap];
        allObjs = new GridObject[widthHeightOfMap * widthHeightOfMap];

    }
}
