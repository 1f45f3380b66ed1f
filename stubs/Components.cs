// Stand-in for the Unity engine: the built-in components and assets the scripts use. Nothing is
// drawn, heard or simulated; each records what was asked of it for the host and the tests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Sees the whole screen; its projection is a perspective one until a script sets another.
	/// </summary>
	public class Camera : Behaviour
	{
		Matrix4x4? projection;

		public static Camera main =>
			(Camera)Engine.live.Where( g => g.tag == "MainCamera" ).Select( g => g.GetComponent( typeof( Camera ) ) ).FirstOrDefault( c => c != null );

		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		public Matrix4x4 projectionMatrix
		{
			get => projection ?? Matrix4x4.Perspective( 60, (float)Screen.width / Screen.height, 0.3f, 1000 );
			set => projection = value;
		}

		/// <summary>
		/// World to the camera's own space, which looks down -z.
		/// </summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				var m = Matrix4x4.identity;
				var turn = Quaternion.Inverse( transform.rotation );
				Vector3[] columns = { turn * Vector3.right, turn * Vector3.up, turn * Vector3.forward, -( turn * transform.position ) };
				for( int c = 0; c < 4; c++ )
				{
					m[0, c] = columns[c].x;
					m[1, c] = columns[c].y;
					m[2, c] = -columns[c].z;
				}
				return m;
			}
		}
	}

	/// <summary>
	/// Keeps a state for each clip name asked for and records the clip last crossfaded to.
	/// </summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationState this[string name] => states.TryGetValue( name, out var s ) ? s : states[name] = new AnimationState();

		public void CrossFade( string animation )
		{
			playing = animation;
		}

		internal override Component Copy()
		{
			var a = (Animation)base.Copy();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}

	public class AnimationState
	{
		public float speed = 1;
		public WrapMode wrapMode;
	}

	public class AnimationClip : Object { }

	public enum WrapMode { Default, ClampForever = 8 }

	public class AudioSource : Behaviour
	{
		public int plays;

		public void Play()
		{
			plays++;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public int emitted;

		public void Emit()
		{
			emitted++;
		}
	}

	public class Renderer : Behaviour { }

	public class Light : Behaviour { }

	/// <summary>
	/// Sums the forces it is given; nothing moves it.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 force;

		public void AddForce( Vector3 force, ForceMode mode = ForceMode.Force )
		{
			this.force += force;
		}

		public void AddForceAtPosition( Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force )
		{
			this.force += force;
		}
	}

	public enum ForceMode { Force, Impulse }

	/// <summary>
	/// A sphere of the radius about the object's position.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	/// <summary>
	/// Moves its transform; the ground is the plane y = 0, where it stops and is grounded.
	/// </summary>
	public class CharacterController : Collider
	{
		public bool isGrounded;
		public Vector3 velocity;

		public void Move( Vector3 motion )
		{
			var from = transform.position;
			var to = from + motion;
			isGrounded = to.y <= 0;
			if( isGrounded )
				to.y = 0;
			transform.position = to;
			velocity = Time.deltaTime > 0 ? ( to - from ) / Time.deltaTime : Vector3.zero;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3( 0, -9.81f, 0 );
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }
}
