using UnityEngine;

/// <summary>
/// Rides the bike: throttle drives toward speed, brake slows it, lean turns it in the air and
/// counts flips, jump pushes it up from the ground. Coins and the finish are picked up by its
/// triggers.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class Motorcycle_Controller : MonoBehaviour {

	public bool forMobile;
	public MotorbikeUIController motorUIController;

	public float jumpForce = 1000;
	public float speed = 10;
	public float inAirRotationSpeed = 6;	// radians per second
	public float acceleration = 10;
	public float brakeDeceleration = 20;
	public float tiltThreshold = 0.2f;
	public AudioClip crowdCheering;

	/// <summary>
	/// Static, so Pause and Resume act on every bike at once.
	/// </summary>
	private static bool paused = false;

	private GameController gameController;
	private Rigidbody body;
	private int groundContacts = 0;
	private float airRotation = 0;
	[HideInInspector]
	public bool runEnded = false;	// set once, by the finish or by the rider's crash

	void Awake() {
		body = GetComponent<Rigidbody> ();
	}

	public void SetGameController(GameController gameController) {
		this.gameController = gameController;
	}

	public static void Pause() {
		paused = true;
	}

	public static void Resume() {
		paused = false;
	}

	void Update() {
		if (paused || runEnded) {
			return;
		}
		bool throttle, brake;
		float lean;	// +1 leans back (left), -1 leans forward (right)
		if (forMobile) {
			throttle = motorUIController.accelerate;
			brake = motorUIController.brake;
			// The steering option is read again every frame, so a change applies without a
			// restart.
			if (UISteeringOption.Load () == UISteeringOption.Option.TILTING) {
				float tilt = Input.acceleration.x;
				// With the threshold at 0.2, tilt between -0.2 and 0.2 is ignored. For example,
				// -0.3 leans back.
				lean = tilt < -tiltThreshold ? 1 : tilt > tiltThreshold ? -1 : 0;
			} else {
				// Pressing left and right together cancels to 0.
				lean = (motorUIController.left ? 1 : 0) - (motorUIController.right ? 1 : 0);
			}
		} else {
			throttle = Input.GetKey (KeyCode.UpArrow);
			brake = Input.GetKey (KeyCode.DownArrow);
			lean = (Input.GetKey (KeyCode.LeftArrow) ? 1 : 0) - (Input.GetKey (KeyCode.RightArrow) ? 1 : 0);
		}

		// Any contact counts as grounded. Only x velocity is driven; y is left to physics.
		if (groundContacts > 0) {
			Vector3 velocity = body.velocity;
			if (brake) {
				// Brake wins over throttle. At 20 per second and 60 fps, the bike loses about 0.33
				// per frame.
				velocity.x = Mathf.MoveTowards (velocity.x, 0, brakeDeceleration * Time.deltaTime);
			} else if (throttle) {
				// At acceleration 10, reaching speed 10 from rest takes one second. With neither
				// pedal, velocity is left as it is.
				velocity.x = Mathf.MoveTowards (velocity.x, speed, acceleration * Time.deltaTime);
			}
			body.velocity = velocity;
			// Touching down sets the bike upright and clears the count, so a flip only counts
			// within one jump.
			transform.rotation = Quaternion.identity;
			airRotation = 0;
			return;
		}

		// 6 rad/s is about 344 degrees per second, so a full flip takes about 1.05 s.
		float degrees = lean * inAirRotationSpeed * Mathf.Rad2Deg * Time.deltaTime;
		transform.Rotate (0, 0, degrees);
		airRotation += degrees;
		// Positive rotation (leaning back) counts as a back flip. The remainder carries over, and
		// at most one flip counts per frame.
		if (airRotation >= 360) {
			airRotation -= 360;
			gameController.BackFlipDone ();
		} else if (airRotation <= -360) {
			airRotation += 360;
			gameController.FrontFlipDone ();
		}
	}

	public void Jump() {
		// Jumps work only while grounded. An impulse of 1000 on the 200 mass changes upward
		// velocity by 5.
		if (paused || runEnded || groundContacts == 0) {
			return;
		}
		body.AddForce (Vector3.up * jumpForce, ForceMode.Impulse);
	}

	public void PlayCrowdCheering() {
		GetComponent<AudioSource> ().PlayOneShot (crowdCheering);
	}

	void OnCollisionEnter(Collision collision) {
		// Every collision counts as a contact, wheels or otherwise.
		groundContacts++;
	}

	void OnCollisionExit(Collision collision) {
		// Clamped at 0, so an exit without a matching enter cannot leave the count negative.
		groundContacts = Mathf.Max (0, groundContacts - 1);
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Coin") {
			other.GetComponent<CoinRotator> ().PickCoin ();
			gameController.StarCollected ();
		} else if (other.tag == "Finish" && !runEnded) {
			runEnded = true;
			gameController.OnLevelCompleted ();
		}
	}
}
