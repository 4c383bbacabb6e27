using UnityEngine;

/// <summary>
/// Scene-level controller: hands input to the helicopter, spawns damsels and counts rescues.
/// </summary>
public class GameController : MonoBehaviour
{
	// For Debug purposes
	public int damselAmount;
	public GameObject[] damselObjs;

	private InputHandler _inputHandler;
	private Helicopter _helicopter;

	public int totalDamselsResQd = 0;

	private static GameController _instance;
	/// <summary>
	/// Lazily found by tag on first access, so an object tagged GameController must exist.
	/// </summary>
	public static GameController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindWithTag("GameController").GetComponent<GameController>();
			}
			return _instance;
		}
	}

	void Start()
	{
		// Fetch input handler from gamecontroller gameobject, so the helicopter can be controlled
		_inputHandler = this.GetComponent<InputHandler>();

		_helicopter = GameObject.FindWithTag("Player").GetComponent<Helicopter>();
		_helicopter.SetInputHandler(_inputHandler);

		// Place some damsels in the world
		SpawnDamsels();
	}

	// For Debug purposes
	public void SpawnDamsels()
	{
		for (int i = 0; i < damselAmount; i++)
		{
			// Random.Range with ints excludes the upper bound, so positions are 0..255.
			Vector3 pos = new Vector3(Random.Range(0, 256), 0, Random.Range(0, 256));
			Instantiate(damselObjs[Random.Range(0, damselObjs.Length)], pos, Quaternion.identity);
		}
	}
}
