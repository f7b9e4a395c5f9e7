/*
 * Drives a pooled traffic vehicle through its Rigidbody. Each physics step it casts two rays down
 * from the front and back ends, tilts the car to the ground between the hits, and sets its
 * velocity directly from speed, which eases toward the target NewSpeed. Accelerate, AccelerateMax,
 * Slow and RunAgain change only that target, while SetDefaultSpeed sets speed and target together.
 * The first collision with something other than ground, coins or the tank layer stops the car,
 * spawns debris and calls GameOver. Once isGettingTrigged is set and the car leaves the camera
 * view, it adds its points to the score and, unless crashed, deactivates and hands itself to
 * Manager_Pool.RemoveInactivate.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CarMovementController : TransportObject
{
	public TransportData transportData;

	public const float MAX_CAR_SPEED = 200f;

	public const float MASS_RATIO = 30;

	public const float GROUND_DETECT_RANGE = 0.5f;

	public const float HITPOINT_DISTANCE = 0.6f;

	public const float TIME_TO_RUN_AGAIN = 4.5f;

	public const string STATE_CRASH = "crash";

	public const string STATE_MOVE = "move";

	[Header("[Car Movement Controller]")]
	public float speed = 12f;

	public float DefaultSpeed = 12f;

	public float NewSpeed = 7f;

	public int explosive = 3;

	public bool isAccelerationMax;

	public bool CanDropCoin = false;

	public int gotCrashedCount = 0;

	public bool isGettingTrigged = false;

	public GameObject StartPoint;

	public GameObject Smoke;

	public LayerMask layerMask;

	public Vector3 carInAirRotation;

	public Vector3 posRayFront;

	public Vector3 posRayBack;

	public BoxCollider m_BoxCollider;

	public bool isSlow = false;

	private Vector3 m_Forward;

	private Vector3 m_CameraCheck;

	private Animator m_CarAnimator;

	private RaycastHit m_HitFront;

	private RaycastHit m_HitBack;

	private Vector3 m_Direction;

	private Rigidbody m_Body;

	private Material[] m_DefMaterial;

	private Cars_Sound CarsSound;

	private MeshExploder Exploder;

	private Vector3 mRotation;

	private Vector3 mForce;

	private Vector3 m_StartPosition;

	private bool m_ReadyForCrash = false;

	private CapsuleCollider[] m_Capsule;

	private bool m_IsCrash = false;

	private bool m_IsAcceleration = false;

	private void Awake()
	{
		mForce = new Vector3(0f, -0.3f, -1f);

		m_CarAnimator = GetComponent<Animator>();
		m_Body = GetComponent<Rigidbody>();
		m_BoxCollider = GetComponent<BoxCollider>();
		CarsSound = GetComponentInChildren<Cars_Sound>();
		m_Capsule = GetComponents<CapsuleCollider>();

		m_Body.useGravity = true;
		float height = m_BoxCollider.size.z;
		float dist = HITPOINT_DISTANCE;
		// Capsule placement example: a box length of 4 gives distFromCenter 2 - 0.6 = 1.4, so each
		// capsule of radius 0.6 sits 0.6 up and its outer edge reaches the box end at 2.0.
		float distFromCenter = height / 2 - dist;

		// Missing capsules are added only for vehicles whose id orders below Tank; others keep
		// what they have and skip the setup below if they have fewer than two.
		if(m_Capsule.Length < 2 && transportData.transportID < TransportID.Tank)
		{
			Debug.Log("Auto create capsule collider for vehicle");
			for(int i = m_Capsule.Length; i < 2; i++)
			{
				this.gameObject.AddComponent<CapsuleCollider>();
			}
		}
		// Fetched again so the array includes the capsules just added.
		m_Capsule = GetComponents<CapsuleCollider>();

		if(m_Capsule.Length > 1)
		{
			// Direction 0 lays each capsule along local x, across the car, with its height equal
			// to the box width.
			m_Capsule[0].direction = 0;
			m_Capsule[0].center = new Vector3(0, dist, distFromCenter);
			m_Capsule[0].radius = dist;
			m_Capsule[0].height = m_BoxCollider.size.x;

			m_Capsule[1].direction = 0;
			m_Capsule[1].center = new Vector3(0, dist, -distFromCenter);
			m_Capsule[1].radius = dist;
			m_Capsule[1].height = m_BoxCollider.size.x;
		}
		

		// Mass grows with box volume: a 2 by 1.5 by 4 box gives 12 times 30 = 360.
		m_Body.mass = m_BoxCollider.size.x * m_BoxCollider.size.y * m_BoxCollider.size.z *
			MASS_RATIO;
		// With zero drag, motion comes only from the velocity set each physics step.
		m_Body.drag = 0.0f;
		m_Body.angularDrag = 0.0f;

		m_Body.collisionDetectionMode = CollisionDetectionMode.Discrete;
	}

	private void OnEnable()
	{
		// Runs on each reuse from the pool, so every per-life flag is reset here.
		m_StartPosition = transform.position;


		// Captured here so BackToNormalColor can undo the selection flash.
		m_DefMaterial = carRender.sharedMaterials;

		m_Body.velocity = Vector3.zero;

		isAccelerationMax = false;
		m_IsAcceleration = false;
		gotCrashedCount = 0;
		isGettingTrigged = false;
		m_ReadyForCrash = false;
		isSlow = false;

		mRotation = -m_Body.transform.forward.normalized;
		// The airborne target pose keeps the current heading with a fixed pitch of -5 degrees.
		carInAirRotation = m_Body.rotation.eulerAngles;
		carInAirRotation.x = -5;

		if (CarsSound.Engine)
		{
			CarsSound.Engine.volume = 0;
			CarsSound.Engine.Play();
		}

		if (Smoke)
		{
			Smoke.SetActive(false);
		}

		m_IsCrash = false;

		// Drops a resume that Slow scheduled in an earlier life.
		CancelInvoke("RunAgain");
		// Rotation is driven by code rather than physics until a crash releases it.
		m_Body.constraints = RigidbodyConstraints.FreezeRotation;
	}

	private void CoinDrop()
	{
		if (CanDropCoin)
		{
			Debug.Log("Drop coin.");

			// The flag is cleared before the roll, so a car gets at most one 1-in-3 chance
			// (integer Range gives 0, 1 or 2) to spawn a coin 8 units above it.
			CanDropCoin = false;

			int rd = UnityEngine.Random.Range(0, 3);
			if (rd == 0)
			{
				Debug.Log("Drop coin.");
				Coins_Pool_Manager.s_Instance.Spawn(transform.position + (Vector3.up * 8));
			}
		}
	}

	public void ChangeColorSelectedCar()
	{
		// Flashes the selection materials for 0.1 seconds; OnDisable also restores the defaults if
		// the car is hidden first.
		Invoke("BackToNormalColor", 0.1f);
		carRender.sharedMaterials = Game_Manager.sInstance.SelectedCarColor;
	}

	private void BackToNormalColor()
	{
		carRender.sharedMaterials = m_DefMaterial;
	}

	private bool GetRayCastHit()
	{
		// True only when both ends find the masked layer within 2 units below. The back ray is
		// skipped when the front misses, so m_HitBack is read only after a true result.
		return Physics.Raycast(posRayFront, Vector3.down, out m_HitFront, 2.0f, layerMask) &&
			   Physics.Raycast(posRayBack, Vector3.down, out m_HitBack, 2.0f, layerMask);
	}

	private void FixedUpdate()
	{
		// Ray origins sit half the box length toward each end and 0.6 up; posRayFront is on the
		// -forward side, which is the direction the car drives.
		m_Forward = transform.forward * m_BoxCollider.size.z * 0.5f;
		posRayFront = transform.position - m_Forward + (transform.up * HITPOINT_DISTANCE);
		posRayBack = transform.position + m_Forward + (transform.up * HITPOINT_DISTANCE);
		// Viewport coordinates of the back origin; values outside -epsilon to 1 + epsilon mean the
		// car is off screen.
		m_CameraCheck = Camera.main.WorldToViewportPoint(posRayBack);

		// Off-screen removal applies only after isGettingTrigged is set, and it runs even for a
		// crashed car.
		if (isGettingTrigged)
		{
			if(m_CameraCheck.x > (1 + Game_Manager.s_CameraDetectEspilon) ||
				m_CameraCheck.x > (1 + Game_Manager.s_CameraDetectEspilon) ||
				m_CameraCheck.y > (1 + Game_Manager.s_CameraDetectEspilon) ||
				m_CameraCheck.x < (-Game_Manager.s_CameraDetectEspilon) ||
				m_CameraCheck.y < (-Game_Manager.s_CameraDetectEspilon))
			{
				ProcessWhenDisable();
			}
		}

		// A crashed car gets no more driving input, so physics alone moves it.
		if (m_IsCrash == true)
		{
			return;
		}
		else if (GetRayCastHit())
		{
           
			// Speed eases toward NewSpeed, rising at 160 per second and falling at 100 per second.
			// With a 0.02 s step that is +3.2 or -2.0 per step, and only the falling branch clamps
			// to the target.
			if (speed < NewSpeed)
			{
				speed += Time.fixedDeltaTime * 160f;
				// Volume scales with speed: with DefaultSpeed 12 and speed 12 it is 12 / 108,
				// about 0.11.
				CarsSound.Engine.volume = speed / (DefaultSpeed * 9.0f);
			}
			else if (speed > NewSpeed)
			{
				speed -= Time.fixedDeltaTime * 100f;
				if (speed < NewSpeed)
				{
					speed = NewSpeed;
					// Reaching the lower target ends the braking sound that Slow started.
					CarsSound.carStop.Stop();
				}

				CarsSound.Engine.volume = speed / (DefaultSpeed * 9.0f);
			}

			// Pointing forward from the front hit to the back hit aligns the car with the ground
			// slope, and the car's velocity runs along -forward.
			Vector3 dir = m_HitBack.point - m_HitFront.point;
			transform.rotation =
				Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), Time.fixedDeltaTime * 80.0f);

			// Ray origins are 0.6 above the pivot, so hits closer than 1.1 mean the body is within
			// 0.5 of the ground.
			if (m_HitFront.distance < 1.1f && m_HitBack.distance < 1.1f)
			{
				m_Body.velocity = -transform.forward * speed;
			}
			else
			{
				// When not close to the ground, the car is pushed along -forward and down at half
				// speed; speed 12 gives about 8.5, since the summed direction has length √2.
				m_Body.velocity = -(transform.forward + transform.up) * speed * 0.5f;
			}
		}
		else
		{
			// With no ground under both ends, the car eases toward the airborne pose.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(carInAirRotation),
				Time.fixedDeltaTime * 50.0f);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Coins are collected on trigger. The sound and hiding happen in any game state, but the
		// coin count rises only while playing.
		if (other.gameObject.layer == Global_Layers.Coin)
		{
			Manager_Sound.s_Instance.GetCoinEffect();

			if (Global_Settings.s_GameStatus == GameStatus.Playing)
			{
				Game_Manager.sInstance.AddCoin();
			}

			other.gameObject.SetActive(false);
		}
	}

	private void ProcessWhenDisable()
	{
		CarsSound.Effect.Stop();
		CarsSound.Engine.Stop();

		if (Global_Settings.s_GameStatus == GameStatus.Playing)
		{
			// Score is added before the crash check, so a crashed car still scores but stays
			// active.
			Game_Manager.sInstance.AddScore(transportData.point);
		}

		if (m_IsCrash == true)
		{
			return;
		}

		// Leaving the screen while boosted counts as a rush.
		if (m_IsAcceleration || isAccelerationMax)
		{
			Game_Manager.sInstance.rushs++;
		}

		gameObject.SetActive(false);
		Manager_Pool.sInstance.RemoveInactivate(gameObject);
	}

	public void TankExplosion()
	{
		// Same scoring and removal as leaving the screen, but without the crash and rush checks.
		CarsSound.Effect.Stop();
		CarsSound.Engine.Stop();

		if (Global_Settings.s_GameStatus == GameStatus.Playing)
		{
			Game_Manager.sInstance.AddScore(transportData.point);
		}

		gameObject.SetActive(false);
		Manager_Pool.sInstance.RemoveInactivate(gameObject);
	}

	private void OnCollisionEnter(Collision other)
	{

		// Ground and coin contacts do not count as crashes.
		if (other.gameObject.layer == Global_Layers.Ground ||
			other.gameObject.layer == Global_Layers.Coin)
		{
			return;
		}

		// Any contact involving the tank layer is left to TankController.
		if (gameObject.layer == Global_Layers.Tank || other.gameObject.layer == Global_Layers.Tank)
		{
			return;
		}

		// The crash sound is louder for faster impacts, and the engine is muted.
		if (speed > 0.1f)
		{
			CarsSound.Effect.clip = Manager_Sound.s_Instance.GetCarCrashEffect();
			CarsSound.Effect.volume = speed / (DefaultSpeed * 9.0f);
			CarsSound.Effect.Play();
			CarsSound.Engine.volume = 0;
		}

		if (m_CarAnimator != null)
		{
			m_CarAnimator.SetBool(STATE_CRASH, true);
		}

		// Setting speed to 0 keeps later collisions of this car silent, since the crash sound
		// needs speed above 0.1.
		ContactPoint contactPoint = other.contacts[0];
		speed = 0f;

		Material[] m = carRender.sharedMaterials;
		// Only the first crash spawns debris in the car's color material, frees its rotation and
		// ends the game.
		if (m_IsCrash == false)
		{
			Manager_Pool.sInstance.SpawnPieceCrack(contactPoint.point, m[indexMaterial]);
			m_IsCrash = true;
			m_Body.constraints = RigidbodyConstraints.None;
			Game_Manager.sInstance.GameOver();
		}
	}

	public void SetDefaultSpeed(float value)
	{
		// Setting speed, NewSpeed and DefaultSpeed together starts the car at cruising speed with
		// no easing; the box collider is also made solid again.
		isAccelerationMax = false;
		DefaultSpeed = value;
		NewSpeed = value;
		speed = value;
		CanDropCoin = false;
		m_BoxCollider.isTrigger = false;
	}

	public void Accelerate(float speed)
	{
		// Only the first call per enable applies. The parameter is a boost added to DefaultSpeed,
		// so 12 + 8 gives a target of 20.
		if (m_IsAcceleration == true)
		{
			return;
		}

		m_IsAcceleration = true;

		CarsSound.carStop.Stop();

		NewSpeed = speed + DefaultSpeed;
	}

	public void AccelerateMax()
	{
		if (isAccelerationMax == true)
		{
			return;
		}

		CarsSound.carStop.Stop();

		if (Smoke)
		{
			Smoke.SetActive(true);
		}

		if (m_CarAnimator != null)
		{
			m_CarAnimator.SetTrigger(STATE_MOVE);
		}

		// Twenty times the default, capped at 200: a default of 8 gives 160, and a default of 12
		// gives 200 instead of 240.
		NewSpeed = Mathf.Min(20 * DefaultSpeed, MAX_CAR_SPEED);

		isAccelerationMax = true;
		// Enables the one-shot coin roll in CoinDrop.
		CanDropCoin = true;
	}

	private void OnDisable()
	{
		// Cancels every pending Invoke, including RunAgain and the color restore.
		CancelInvoke();
		BackToNormalColor();
	}

	public void Slow()
	{
		Debug.Log("Slow down " + gameObject.name);

		isSlow = true;

		if (m_CarAnimator != null)
		{
			m_CarAnimator.SetTrigger(STATE_MOVE);
		}

		CarsSound.carStop.volume = speed / (DefaultSpeed * 9.0f);
		CarsSound.carStop.Play();

		Debug.Log("CarSound stop ");

		// A target of 0 brakes the car at 100 per second, and the boost and coin drop are cleared.
		NewSpeed = 0;

		CanDropCoin = false;
		isAccelerationMax = false;

		if (Smoke)
		{
			Smoke.SetActive(false);
		}

		// In the tutorial the car stays stopped; otherwise RunAgain restores DefaultSpeed after
		// 4.5 seconds.
		if (Global_Settings.s_GameStatus == GameStatus.Tutorial)
		{
			return;
		}

		Invoke("RunAgain", TIME_TO_RUN_AGAIN);
	}

	private void RunAgain()
	{
		if (m_CarAnimator != null)
		{
			m_CarAnimator.SetTrigger(STATE_MOVE);
		}

		NewSpeed = DefaultSpeed;
	}

	public Material GetMaterial()
	{
		// Returns only the first of the shared materials.
		return carRender.sharedMaterial;
	}
}
