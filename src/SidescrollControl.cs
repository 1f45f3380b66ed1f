/*
 * Moves a side-scrolling character from the x input of a virtual joystick. Each frame it picks a
 * speed tier (run button, trot after sustained walking, else walk) and eases moveSpeed toward it.
 * It turns the model gradually between 90 and 270 degrees and moves through the
 * CharacterController with gravity. It then pins z and picks an animation. PlayerWeaponScript
 * reads facingRight and isMoving and writes shooting. The Die coroutine stops control and slows
 * game time.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (CharacterController))]
public class SidescrollControl : MonoBehaviour 
{
	public float forwardSpeed = 4;
	public float backwardSpeed = 4;
	
	public float jumpSpeed = 16;
	
	public float inAirMultiplier = 0.25f;
	
	public float moveSpeed;
	public float speedSmoothing = 10.0f;
	
	public float rotateSpeed = 500.0f;
	
	public float trotAfterSeconds = 3.0f; 
	                
    public float targetAngle = 90;
	public float currentAngle = 90;
	public float turnSpeed = 120;
	public bool facingRight;
	
	private float walkTimeStart = 0.0f;
	private Transform thisTransform;
	private CharacterController character;
	private Vector3 velocity;
	private bool canJump = true;
	
	public float walkSpeed = 2.0f;
	public float trotSpeed = 4.0f;
	public float runSpeed = 6.0f;
	
	public float walkMaxAnimationSpeed = 0.75f;
	public float trotMaxAnimationSpeed = 1.0f;
	public float runMaxAnimationSpeed = 1.0f;
	public float jumpAnimationSpeed = 1.15f; 
	public float landAnimationSpeed = 1.0f; 
	public float shootAnimationSpeed = 0.5f; 
	
	private bool  jumpingReachedApex  = false; 
	
	public bool shooting;
	
	private Animation _animation;
	
	public bool isMoving;
	
	public CharacterController controller;
	public Joystick joystick;
	
	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip jumpPoseAnimation;
	public AnimationClip shootAnimation;
	public AnimationClip dieAnimation;
	
	private bool dead;
	
	public CharacterState _characterState;
	
	public void Start () 
	{
		thisTransform = (Transform)GetComponent(typeof(Transform));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		_animation = (Animation)GetComponent(typeof(Animation));

		_characterState = CharacterState.Idle;
		
		var spawn = GameObject.Find("PlayerSpawn");
		
		if( spawn )
			thisTransform.position = spawn.transform.position;
	}
	
	public IEnumerator Die()
	{
		dead = true;
		// Starting from a time scale of 1, twenty steps of 0.05 bring it to about zero.
		// WaitForSeconds counts scaled time, so each wait lasts longer in real time; at a scale of
		// 0.05 a 0.1 s wait takes 2 real seconds.
		for( var i=0; i<20; i++ )
		{
			yield return new WaitForSeconds(0.1f);
			Time.timeScale -= 0.05f;
		}
	}
	
	public void OnEndGame()
	{
		enabled = false;
	}
	
	public void Update () 
	{
		if( !dead )
		{
			var moveDirection = Vector3.zero;
			var smooth = speedSmoothing * Time.deltaTime;
			var curSmooth = 1.0f;
			
			if ( Input.GetButton ("Run") ) 
			{
				curSmooth *= runSpeed;
				_characterState = CharacterState.Running;
			} 
			else if ( Time.time - trotAfterSeconds > walkTimeStart ) 
			{
				curSmooth *= trotSpeed;
				_characterState = CharacterState.Trotting;
			}
			else 
			{
				curSmooth *= walkSpeed;
				_characterState = CharacterState.Walking;
			}
			
			// Turns at turnSpeed with a ±3 degree tolerance, then snaps to the exact target. Going
			// from 90 to 270 at 120 degrees per second takes about 1.5 seconds.
			if( currentAngle < targetAngle-3 )
			{
				currentAngle += turnSpeed * Time.deltaTime;
				transform.Rotate(new Vector3(0, turnSpeed * Time.deltaTime, 0)); 
			}
			else if( currentAngle > targetAngle+3 )
			{
				currentAngle -= turnSpeed * Time.deltaTime;
				transform.Rotate(new Vector3(0, -turnSpeed * Time.deltaTime, 0)); 
			}
			else
			{
				transform.Rotate(new Vector3(0, targetAngle - currentAngle, 0)); 
				currentAngle = targetAngle;
				// facingRight becomes true only after a turn to 90 finishes, while turning left
				// clears it at once. The weapon therefore cannot fire while the model is still
				// turning right.
				if( targetAngle < 91 )
					facingRight = true;
			}
			
			// The lerp factor is speedSmoothing × deltaTime. At 10 and 60 fps it is about 0.167,
			// so roughly 17% of the gap closes each frame. moveSpeed eases even with the stick
			// idle, because actual motion is scaled by the stick's x below.
			moveSpeed = Mathf.Lerp( moveSpeed, curSmooth, smooth );
			
			if( moveSpeed < walkSpeed * 0.3f )
				walkTimeStart = Time.time;
				
			var xPosition = joystick.position.x;
			
			moveDirection = Vector3.right * moveSpeed * xPosition;
		
			// Stick values between -0.3 and 0.3 leave targetAngle unchanged and only clear
			// isMoving.
			if( xPosition > 0.3f )
			{
				 targetAngle = 90;
				 isMoving = true;
			}
			else if( xPosition < -0.3f )
			{
				targetAngle = 270;
				isMoving = true;
				facingRight = false;
			}
			else
			{
				isMoving = false;
			}
			
			if ( character.isGrounded ) 
			{
				bool jump = false;
				bool sliding = false;
				
				if ( !sliding )
					canJump = true;
		
				if ( canJump ) 
	        	{
		        	if (sliding)
		        	{
						jump = true;
						canJump = false;
		        	}
				}
		
				// Jump
				if ( jump ) 
				{
					velocity = character.velocity;
					velocity.y = jumpSpeed;
				}
			} 
			else 
			{
				// In the air, vertical velocity builds up gravity each frame and horizontal input
				// drops to inAirMultiplier of its size (a quarter by default).
				velocity.y += Physics.gravity.y * Time.deltaTime;
				moveDirection.x *= inAirMultiplier;
			}
			
			if( _animation ) 
			{
				if( shooting )
				{
					_animation[shootAnimation.name].speed = shootAnimationSpeed;
					_animation.CrossFade( shootAnimation.name );
				}
				else if( _characterState == CharacterState.Jumping )
				{
					if( !jumpingReachedApex ) 
					{
						_animation[jumpPoseAnimation.name].speed = jumpAnimationSpeed;
						_animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
						_animation.CrossFade( jumpPoseAnimation.name );
					} 
					else 
					{
						_animation[jumpPoseAnimation.name].speed = -landAnimationSpeed;
						_animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
						_animation.CrossFade( jumpPoseAnimation.name );				
					}
				} 
				else 
				{
					// The idle animation plays when squared speed is under 0.1, which is an actual
					// speed below about 0.32.
					if ( controller.velocity.sqrMagnitude < 0.1f ) 
					{
						_animation.CrossFade( idleAnimation.name );
					}
					else 
					{
						if( _characterState == CharacterState.Running ) 
						{
							_animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, runMaxAnimationSpeed);
							_animation.CrossFade( runAnimation.name );	
						}
						else if( _characterState == CharacterState.Trotting ) 
						{
							_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, trotMaxAnimationSpeed);
							_animation.CrossFade( walkAnimation.name );	
						}
						else if( _characterState == CharacterState.Walking ) 
						{
							_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, walkMaxAnimationSpeed);
							_animation.CrossFade( walkAnimation.name );	
						}
					}
				}
			}
			// Apply velocity
			moveDirection += velocity;
			// Full gravity is added every frame on top of the stored velocity, so even a grounded
			// move has a downward part.
			moveDirection += Physics.gravity;
			
			moveDirection *= Time.deltaTime;
			character.Move(moveDirection);
			
			// Clearing velocity on landing stops fall speed from carrying into the next airborne
			// stretch.
			if ( character.isGrounded )
				velocity = Vector3.zero;
			
			var currPosition = transform.position;
			// Forces z back to a fixed plane every frame, so collisions cannot push the character
			// off the play lane.
			currPosition.z = -3.224146f; 
			transform.position = currPosition;
		}
		else
		{
			// While dead, the component does no movement and only keeps cross-fading to the death
			// clip.
			_animation[dieAnimation.name].speed = 1.0f;
			_animation.CrossFade( dieAnimation.name );
		}
	}
}
