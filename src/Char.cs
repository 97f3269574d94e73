/*
 * Drives an auto-running character: FixedUpdate pushes it right up to maxSpeed, adds extra
 * downward force while it is airborne and classes it as stuck, walking or running by horizontal
 * speed, while Update turns its x position into a metre readout and toggles the dust emitter. Jump
 * and Duck arrive as messages and run as coroutines that set state flags, shrink the sphere
 * collider and apply impulses; collision callbacks clear the jump flags on landing. Trigger
 * contacts with named obstacles start GetHurt, which costs a heart and at zero health ends the run
 * and messages the operator. CheckAnimation picks a clip from the flags and is called after each
 * flag change.
 */
using UnityEngine;
using System.Collections;

public class Char : MonoBehaviour
{
	public bool showVars = true;
	
	public AudioSource eatAu;
	public AudioSource hurtAu;
	public AudioSource runAu;
	public AudioSource duckAu;
	
	public bool canSoundJump;
	public AudioSource jumpAu;
	
	public Operator operatorr;
	public GameObject[] hearts;
	
	/// <summary>
	/// Copy of the rigidbody's x velocity, refreshed each FixedUpdate.
	/// </summary>
	public float velocity;
	public UILabel meter;
	private bool gameOver;
	
	public float maxSpeed;
	/// <summary>
	/// Speed thresholds: below stuckSpeed counts as stuck, above it walking, above startRunSpeed
	/// running.
	/// </summary>
	public int stuckSpeed;
	public int startRunSpeed;
	
	/// <summary>
	/// Together these allow two upward impulses between landings; OnCollisionEnter clears both.
	/// </summary>
	public bool firstJumped;
	public bool secondJumped;
	public float jumpForce;
	public float duckForce;
	private bool inTheAir;
	public bool inTheAirStarted;
	private float inTheAirBegin;
	public float inTheAirCounter;
	
	public float gravityForce = 2;
	public float pushForwardForce = 10;
	
	private string lastAnim;
	
	private bool stuck;
	private bool walking;
	private bool running;
	
	public SkinnedMeshRenderer characterMesh;
	
	private bool isHurt;
	public bool isDucking;
	private bool isJumping;
	private bool isGliding;
	public bool isGrounded;
	
	public ParticleEmitter nomParticle;
	public ParticleEmitter dust;
	
	public int distanceRan;
	
	/// <summary>
	/// Also indexes hearts after each decrement, so hearts needs at least three entries.
	/// </summary>
	private int health = 3;
	
	public SphereCollider collider;
	
	public int ccA;
	public int ccB;
	
	public bool canGetHurt = true;

	void PlayWalkSound()
	{
		runAu.pitch = Random.Range(0.6f,0.9f);
		runAu.Play();
	}
	
	void PlayDuckSound()
	{
		if((walking || running) && !isJumping && !isGliding)
		{
			duckAu.pitch = Random.Range(0.6f,1.4f);
			duckAu.Play();
		}
		else
		{
			jumpAu.Play();
		}
	}
	
	void PlayJumpSound()
	{
		if(canSoundJump)
		{
			jumpAu.pitch = Random.Range(0.9f,1.4f);
			jumpAu.Play();
		}
	}
	
	void FixedUpdate()
	{
		if(!gameOver)
		{
			velocity = rigidbody.velocity.x;
			
			//Rotation stuffs.
			if(isGliding)
			{
				//Rotate to landing position.
				if(transform.localEulerAngles.z > 330){
					transform.Rotate(Vector3.back * 0.5f);
				}
			}
			else
			{
				transform.localEulerAngles = new Vector3(0,180,359);
			}
			
			//Normal movement forward.
			if(rigidbody.velocity.x < maxSpeed && !isHurt){
				rigidbody.AddForce(Vector3.right * pushForwardForce);
			}
			
			//Simulate gravity.
			if(!isGrounded){
				rigidbody.AddForce(Vector3.down * gravityForce);
			}
			
			// The checks run in order, so a speed above startRunSpeed passes the walking check too
			// and running wins; e.g. with stuckSpeed 2, startRunSpeed 6 and speed 7, running is
			// set. A speed exactly equal to stuckSpeed keeps the previous state.
			if(rigidbody.velocity.x < stuckSpeed)
			{
				stuck = true;
				walking = false;
				running = false;
			}
			
			if(rigidbody.velocity.x > stuckSpeed)
			{
				stuck = false;
				walking = true;
				running = false;
				
				dust.minEmission = 2;
				dust.maxEmission = 5;
			}
			
			if(rigidbody.velocity.x > startRunSpeed)
			{
				stuck = false;
				walking = false;
				running = true;
				
				dust.minEmission = 11;
				dust.maxEmission = 22;
			}
			
		}
	}
	
	void Update()
	{
		if(!gameOver)
		{
			// Metres are a tenth of the x distance from 6, floored: x = 31 gives 2.5, shown as 2m.
			distanceRan = Mathf.FloorToInt((transform.position.x - 6) * 0.1f);
			meter.text = distanceRan + "m";
			
			// When a clip such as duckEnd finishes, a new clip is picked from the current flags.
			if(!animation.isPlaying)
			{
				CheckAnimation(null);
			}
			
			if(!stuck && isGrounded)
			{
				dust.emit = true;
			}
			else
			{
				dust.emit = false;
			}
			
			//Wait inTheAir until properly fallen over.
			if(inTheAir)
			{
				if(!inTheAirStarted)
				{
					inTheAirStarted = true;
					inTheAirCounter = 0;
					inTheAirBegin = Time.time;
				}
				else{
					// Seconds since leaving the ground, counted from the first airborne frame.
					inTheAirCounter = Time.time - inTheAirBegin;
				}
			}
			else{
				inTheAir = false;
				inTheAirStarted = false;
			}
		}
	
	}

	void OnCollisionExit(Collision collision)
	{
		// Any contact ending marks the character airborne, even if another contact remains.
		inTheAir = true;
		isGrounded = false;
	}
	
	/// <summary>
	/// Any collision counts as a landing and restores both jumps and the jump sound.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{	
		//Reset values.
		inTheAir = false;
		isGrounded = true;
		firstJumped = false;
		secondJumped = false;
		isJumping = false;
		isGliding = false;
		canSoundJump = true;
		
		CheckAnimation(null);
	}

	
	void OnTriggerEnter(Collider other)
	{
		
		if(gameOver){return;}
		
		// Triggers are told apart only by exact GameObject name; both obstacle kinds hurt the same
		// way.
		if(other.name == "obstacle low"){
			if(!isHurt){
				StartCoroutine(GetHurt());
			}
		}
		
		if(other.name == "obstacle high"){
			if(!isHurt){
				StartCoroutine(GetHurt());
			}
		}
		
		if(other.name == "dog bone"){
			eatAu.pitch = Random.Range(0.8f,1.1f);
			eatAu.Play();
			// DontRequireReceiver means a bone without a GotThisBone handler raises no error.
			other.SendMessage("GotThisBone",SendMessageOptions.DontRequireReceiver);
			nomParticle.Emit();
		}
	}
	
	/// <summary>
	/// Knocks the character back, takes one health and plays the matching heart, starting at index
	/// 2; isHurt blocks further hits and forward push for 0.5 s. At zero health it stops pushing
	/// and raises mass to 12000 so later forces barely move it, then sends GameOver. The heart is
	/// hidden 0.5 s later.
	/// </summary>
	IEnumerator GetHurt()
	{
		if(!gameOver && canGetHurt)
		{
			rigidbody.AddForce(Vector3.left * 10, ForceMode.Impulse);
			
			hurtAu.pitch = Random.Range(0.8f,1.1f);
			hurtAu.Play();
			
			health--;
			
			hearts[health].animation.Play();
			
			isHurt = true;
			
			CheckAnimation(null);
			
			yield return new WaitForSeconds(0.5f);
			
			isHurt = false;
			
			CheckAnimation(null);

			
			if(health == 0){
				animation.Play("hurt",PlayMode.StopAll);
				pushForwardForce = 0;
				rigidbody.AddForce(Vector3.left * 5);
				rigidbody.mass = 12000;
				
				gameOver = true;
				operatorr.SendMessage("GameOver");
				
			}
			
			yield return new WaitForSeconds(0.5f);
			
			hearts[health].SetActive(false);
		}
	}
	
	/// <summary>
	/// At most two upward impulses happen before landing; a third call still shrinks the collider
	/// and replays the jump animation.
	/// </summary>
	IEnumerator Jump()
	{
		if(gameOver){yield break;}
		
		if(canSoundJump){
			dust.Emit(3);
		}
		
		isGrounded = false;
		isJumping = true;
		CheckAnimation(null);
		
		// The collider is shrunk for 0.3 seconds of the jump and then restored to 0.065, unless a duck
		// still holds it shrunk.
		collider.radius = 0.031f;
		
		if(!secondJumped){
			rigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
			
			if(!firstJumped){
				firstJumped = true;
			}
			else{
				secondJumped = true;
			}
			if(stuck)
			{
				// When stuck, an equal rightward impulse is added so the jump also carries it
				// forward.
				rigidbody.AddForce(Vector3.right * jumpForce, ForceMode.Impulse);
			}
		}
		
		yield return new WaitForSeconds(0.3f);
		
		// During a duck the small radius is kept, and Duck restores it when the duck ends.
		if(!isDucking){
			collider.radius = 0.065f;
		}
		
		isJumping = false;
		isGliding = true;
		CheckAnimation(null);
		
		// After the second jump, canSoundJump turns off both the jump sound and the dust burst
		// until the next landing.
		if(secondJumped)
		{
			canSoundJump = false;
		}
	}
	
	/// <summary>
	/// Ignored while already ducking. A Jump coroutine still waiting sets isGliding again after its
	/// 0.3 s.
	/// </summary>
	IEnumerator Duck()
	{
		if(gameOver){yield break;}
		
		if(!isDucking)
		{
			PlayDuckSound();
		
			collider.radius = 0.03f;
			
			isJumping = isGliding = false;
			
			isDucking = true;
			CheckAnimation("duck");
			
			// Forward impulse is 1.2 times the downward one: duckForce 5 gives 6 right and 5 down.
			rigidbody.AddForce(Vector3.right * duckForce * 1.2f, ForceMode.Impulse);
			
			rigidbody.AddForce(Vector3.down * duckForce, ForceMode.Impulse);
			
			yield return new WaitForSeconds(0.55f);
			
			isDucking = false;
			// Passing "duck" makes CheckAnimation play duckEnd and queue walk or run after it.
			CheckAnimation("duck");
			
			collider.radius = 0.065f;
		}
		
	}
	
	/// <summary>
	/// The parameter hides the lastAnim field. Flags are checked in priority order hurt, duck,
	/// jump, glide, and each of these returns early.
	/// </summary>
	void CheckAnimation(string lastAnim)
	{
		if(!gameOver)
		{
			if(isHurt){
				animation.Play("hurt",PlayMode.StopAll);
				return;
			}
			
			if(isDucking){
				animation.Play("duck",PlayMode.StopAll);
				return;
			}
			
			if(isJumping){
				animation.Play("jump",PlayMode.StopAll);
				return;
			}
			
			if(isGliding){
				animation.Play("glide",PlayMode.StopAll);
				return;
			}
			
			if(lastAnim == "duck")
			{
				animation.Play("duckEnd",PlayMode.StopAll);
				// Walk and run are checked separately; if no movement flag is set yet, nothing is
				// queued.
				if(walking || stuck)
				{
					animation.PlayQueued("walk");
				}
				if(running)
				{
					animation.PlayQueued("run");
				}
				return;
			}
			
			if(walking || stuck)
			{
				animation.Play("walk",PlayMode.StopAll);
			}
			if(running)
			{
				animation.Play("run",PlayMode.StopAll);
			}
		}

	}
	
	/// <summary>
	/// Deactivating the object also stops its Update, FixedUpdate and collision callbacks.
	/// </summary>
	void GameOver()
	{
		gameOver = true;
		rigidbody.velocity = Vector3.zero;
		gameObject.SetActive(false);
	}	
	
	void OnGUI()
	{
		// Debug overlay; blank labels keep each flag on a fixed row.
		if(showVars)
		{
			GUI.skin.label.normal.textColor = Color.black;
			GUI.skin.label.fontStyle = FontStyle.Bold;
			if(isHurt)
			{
				GUILayout.Label("HURT");
			}
			else{
				GUILayout.Label("");
			}
			if(isDucking)
			{
				GUILayout.Label("DUCK");
			}
			else{
				GUILayout.Label("");
			}
			if(isJumping)
			{
				GUILayout.Label("JUMP");
			}
			else
			{
				GUILayout.Label("");
			}
			if(isGliding)
			{
				GUILayout.Label("GLIDE");
			}
			else
			{
				GUILayout.Label("");
			}
			if(isGrounded)
			{
				GUILayout.Label("GROUND");
			}
			else
			{
				GUILayout.Label("");
			}	
			
			GUILayout.Label(""+rigidbody.velocity.x);
			GUILayout.Label(""+rigidbody.velocity.y);
		}
	}
	
	void Cheat(GameObject butt)
	{
		if(butt.name == "cheat A")
		{
			ccA++;
		}
		if(butt.name == "cheat B")
		{
			ccB++;
		}
		// Fires only when both counts match exactly at a press; then it clears them and turns off
		// damage.
		if(ccB == 7 && ccA == 5)
		{
			ccA = ccB = 0;
			canGetHurt = false;
			
			PlayDuckSound();
		}
		
	}
	
}
