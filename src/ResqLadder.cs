/*
 * Ferries damsels: staying in any trigger past resqTime picks up a Damsel, or at the Base drops
 * one off and credits the global count.
 */
using UnityEngine;

public class ResqLadder : MonoBehaviour
{

	public float resqTime;
	private float _resqTimer;
	private int _damselCount = 0;


	void OnTriggerStay(Collider col)
	{
		_resqTimer += Time.deltaTime;
		if (_resqTimer > resqTime)
		{
			if (col.tag == "Damsel")
			{
				Destroy(col.gameObject);
				_damselCount++;
			}
			else if (col.tag == "Base")
			{
				if (_damselCount > 0)
				{
					_damselCount--;
					GameController.instance.totalDamselsResQd++;
				}
			}

			// Halving speeds repeats: with resqTime 2, later actions come about every second.
			_resqTimer *= .5f;
		}
	}

	void OnTriggerExit(Collider col)
	{
		_resqTimer = 0;
	}
	
}
