/*
 * Flies the player's craft from an input source, lowers a ladder and carries a water basket. Each
 * frame Update reads the left stick and adds it to the rigidbody velocity, then turns the craft
 * toward it. It also scales the ladder from trigger hold time and fills or empties the basket.
 * SetInputHandler must run before the first Update, which reads the handler without a check.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour
{
	public float multiplier;
	public float acceleration;
	public float turnSpeed;
	public GameObject ladder;
	public float ladderDropTime;
	public GameObject waterBasket;
	public LayerMask waterBasketMask;
	public float timeToFillBasket;
	public LayerMask waterCollisionMask;
	public float waterCollisionRadius;

	private InputHandler _inputHandler;
	private Rigidbody _rigidbody;
	private Vector2 _movement;
	private float _ladderTimer = 0;
	private float _waterFillTimer = 0;
	private ParticleSystem _waterfall;

    /// <summary>
    /// Fraction of a full basket, 0 to 1, since the fill timer is clamped to [0, timeToFillBasket].
    /// </summary>
    public float waterBasketLevel { get { return _waterFillTimer / timeToFillBasket; } }

	void Awake()
	{
		_rigidbody = this.GetComponent<Rigidbody>();
		_waterfall = waterBasket.GetComponentInChildren<ParticleSystem>();
	}

	void Update()
	{
		_movement = _inputHandler.leftThumbStick;
		UpdateMovement();
		UpdateRotation();
		UpdateLadder();
		UpdateWaterBasket();
	}

	public void SetInputHandler(InputHandler inputHandler)
	{
		_inputHandler = inputHandler;
	}

	void UpdateMovement()
	{
		// Velocity grows by acceleration per second along the stick; nothing here damps it.
		_rigidbody.velocity += new Vector3(_movement.x * acceleration, 0, _movement.y * acceleration) * Time.deltaTime;
	}

	void UpdateRotation()
	{
		Vector3 targetDir = new Vector3(_movement.x, 0, _movement.y);
		float step = turnSpeed * Time.deltaTime;
		// Turns at most turnSpeed radians per second toward the stick direction.
		Vector3 targetDirFlattened = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
		transform.rotation = Quaternion.LookRotation(targetDirFlattened);
	}

	void UpdateLadder()
	{
		float triggerVal = _inputHandler.leftTrigger;
		if (triggerVal == 0)
		{
			if (_ladderTimer > 0)
			{
				_ladderTimer -= Time.deltaTime;
				if (_ladderTimer < 0)
				{
					_ladderTimer = 0;
				}
			}	
		}
		else
		{
			_ladderTimer = Mathf.Clamp(_ladderTimer + Time.deltaTime, 0, ladderDropTime);
		}

		// Ladder length follows hold time: with ladderDropTime 2, a 0.5 s hold scales it to 0.25.
		ladder.transform.localScale = new Vector3(1, _ladderTimer / ladderDropTime, 1);
	}

	void UpdateWaterBasket()
	{
		float triggerVal = _inputHandler.rightTrigger;
		if (triggerVal > 0)
		{
			RaycastHit hit;
			Physics.Raycast(waterBasket.transform.position, Vector2.down, out hit, 99f, waterBasketMask);

			if (hit.collider == null)
			{
				return;
			}
			if (hit.collider.tag == "Water")
			{
				_waterFillTimer = Mathf.Clamp(_waterFillTimer + Time.deltaTime, 0, timeToFillBasket);
			}
			else
			{
				// Away from water the basket drains multiplier times faster than it fills and
				// emits about 200 particles per second; at 60 fps that is 3 per frame after
				// truncation.
				_waterFillTimer = Mathf.Clamp(_waterFillTimer - Time.deltaTime * multiplier, 0, timeToFillBasket);
                if (waterBasketLevel > 0)
                {
                    _waterfall.Emit((int)(200f * Time.deltaTime));

                }
			}
			// Runs whenever the basket holds water, over water too: it douses trees around the ray
			// hit and drenches each Pyro inside the sphere.
			if (waterBasketLevel > 0)
			{
				ObjManager.ObjMan.Trees.ExtinguishFromHeli(hit.point, (int)waterCollisionRadius);

				Collider[] hitColliders = Physics.OverlapSphere(hit.point, waterCollisionRadius, waterCollisionMask);
				// Every overlapping collider is checked for a Pyro.
				foreach (Collider hitCollider in hitColliders)
				{
					Pyro pyroScript = hitCollider.GetComponent<Pyro>();
					if (pyroScript != null)
					{
						pyroScript.Drench();
					}
				}
			}
		}
	}
}
