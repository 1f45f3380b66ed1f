// Stand-in for the Unity engine: objects, components, scripts and the frame loop that the host
// drives. No rendering and no physics engine; only what the scripts call and the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: it builds a level's objects, marks its prefabs and runs frames.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> live = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Clears the level, time and input for a new run.
		/// </summary>
		public static void Reset()
		{
			live.Clear();
			routines.Clear();
			overlaps.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application.quit = false;
			Application.level = -1;
			Input.axes.Clear();
			Input.buttons.Clear();
			EndInput();
		}

		/// <summary>
		/// A prefab of the level is not live: it never updates and is never found.
		/// </summary>
		public static GameObject Prefab( GameObject g )
		{
			foreach( var t in Tree( g ) )
				live.Remove( t );
			return g;
		}

		public static void Step( float step )
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			var scripts = live.SelectMany( g => g.components ).OfType<MonoBehaviour>().Where( s => s.enabled ).ToList();
			foreach( var s in scripts.Where( s => !s.started ) )
			{
				s.started = true;
				if( Send( s, "Start" ) is IEnumerator e )
					s.StartCoroutine( e );
			}
			foreach( var s in scripts )
				if( s.enabled )
					Send( s, "Update" );
			foreach( var c in routines.ToArray() )
				if( Time.time >= c.wake && !c.owner.gameObject.doomed )
					c.Next();
			foreach( var s in scripts )
				if( s.camera )
					Send( s, "OnPreCull" );
			GUI.drawn.Clear();
			foreach( var type in Input.click == null ? new[] { EventType.Layout, EventType.Repaint } : new[] { EventType.Layout, EventType.MouseUp, EventType.Layout, EventType.Repaint } )
			{
				Event.current.type = type;
				foreach( var s in scripts )
					if( s.enabled )
					{
						Send( s, "OnGUI" );
						GUI.RunWindows();
					}
			}
			Triggers();
			foreach( var g in live.Where( g => g.doomed ).ToList() )
			{
				live.Remove( g );
				g.dead = true;
				g.components.ForEach( k => k.dead = true );
				g.transform.parentTransform?.children.Remove( g.transform );
			}
			routines.RemoveAll( c => c.owner.dead );
			EndInput();
		}

		static void EndInput()
		{
			Input.keys.Clear();
			Input.click = null;
		}

		internal static IEnumerable<GameObject> Tree( GameObject g ) =>
			g.transform.children.SelectMany( c => Tree( c.gameObject ) ).Prepend( g );

		/// <summary>
		/// Calls a script's message if it has one; an exception is printed to standard error and the
		/// frame goes on, as in Unity's console.
		/// </summary>
		internal static object Send( MonoBehaviour s, string name, params object[] args )
		{
			var m = s.GetType().GetMethod( name, Members );
			if( m == null || s.gameObject.doomed )
				return Missing.Value;
			if( args.Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType( args[0] ) )
				args[0] = Convert.ChangeType( args[0], m.GetParameters()[0].ParameterType );
			try
			{
				return m.Invoke( s, args );
			}
			catch( TargetInvocationException e )
			{
				Report( e.InnerException );
				return null;
			}
		}

		internal static void Report( Exception e )
		{
			while( e is TargetInvocationException && e.InnerException != null )
				e = e.InnerException;
			Console.Error.WriteLine( e );
		}

		/// <summary>
		/// Colliders are spheres; a pair that starts to overlap, one of them a trigger, calls
		/// OnTriggerEnter on the scripts of both.
		/// </summary>
		static void Triggers()
		{
			var colliders = live.Where( g => !g.doomed ).SelectMany( g => g.components ).OfType<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for( int i = 0; i < colliders.Count; i++ )
				for( int j = i + 1; j < colliders.Count; j++ )
				{
					Collider a = colliders[i], b = colliders[j];
					if( ( a.isTrigger || b.isTrigger ) && ( a.transform.position - b.transform.position ).magnitude < a.radius + b.radius )
					{
						now.Add( ( a, b ) );
						if( !overlaps.Contains( ( a, b ) ) )
						{
							foreach( var s in a.gameObject.components.OfType<MonoBehaviour>().ToList() )
								Send( s, "OnTriggerEnter", b );
							foreach( var s in b.gameObject.components.OfType<MonoBehaviour>().ToList() )
								Send( s, "OnTriggerEnter", a );
						}
					}
				}
			overlaps = now;
		}

		/// <summary>
		/// Copies a hierarchy: fields that point inside the original point at the copies.
		/// </summary>
		internal static GameObject Copy( GameObject original, Dictionary<Object, Object> map )
		{
			var copy = Clone( original, null, map );
			foreach( var c in map.Values.OfType<MonoBehaviour>() )
				for( var t = c.GetType(); t != typeof( MonoBehaviour ); t = t.BaseType )
					foreach( var f in t.GetFields( Members | BindingFlags.DeclaredOnly ) )
						if( f.GetValue( c ) is Object o && map.TryGetValue( o, out var n ) )
							f.SetValue( c, n );
			return copy;
		}

		static GameObject Clone( GameObject g, Transform parent, Dictionary<Object, Object> map )
		{
			var c = new GameObject( g.name ) { tag = g.tag, layer = g.layer };
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.parentTransform = parent;
			parent?.children.Add( c.transform );
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			foreach( var k in g.components.Where( k => !( k is Transform ) ) )
			{
				var n = k.Copy();
				n.gameObject = c;
				if( n is MonoBehaviour s )
					s.started = false;
				c.components.Add( n );
				map[k] = n;
			}
			foreach( var t in g.transform.children.ToList() )
				Clone( t.gameObject, c.transform, map );
			return c;
		}
	}

	public class Object
	{
		public string name;
		internal bool dead;

		/// <summary>
		/// A destroyed object tests false, as Unity's do.
		/// </summary>
		public static implicit operator bool( Object o ) => !ReferenceEquals( o, null ) && !o.dead;

		/// <summary>
		/// Copies the whole hierarchy and returns the copy of what was passed.
		/// </summary>
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			var map = new Dictionary<Object, Object>();
			var copy = Engine.Copy( original as GameObject ?? ( (Component)original ).gameObject, map );
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return map[original];
		}

		/// <summary>
		/// The object and its children leave at the end of the frame.
		/// </summary>
		public static void Destroy( Object obj )
		{
			foreach( var g in Engine.Tree( (GameObject)obj ) )
				g.doomed = true;
		}

		public static Object FindObjectOfType( Type type ) => FindObjectsOfType( type ).FirstOrDefault();

		public static Object[] FindObjectsOfType( Type type )
		{
			var found = Engine.live.SelectMany( g => g.components ).Where( type.IsInstanceOfType ).ToArray();
			var a = Array.CreateInstance( type, found.Length );
			Array.Copy( found, a, found.Length );
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool doomed;
		internal List<Component> components = new List<Component>();

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.live.Add( this );
		}

		public Rigidbody rigidbody => (Rigidbody)GetComponent( typeof( Rigidbody ) );

		public static GameObject Find( string name ) => Engine.live.FirstOrDefault( g => g.name == name );

		public T AddComponent<T>() where T : Component => (T)AddComponent( typeof( T ) );

		/// <summary>
		/// Also adds what the type's RequireComponent names.
		/// </summary>
		public Component AddComponent( Type type )
		{
			foreach( RequireComponent r in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
				if( !GetComponent( r.type ) )
					AddComponent( r.type );
			var c = (Component)Activator.CreateInstance( type );
			c.gameObject = this;
			components.Add( c );
			return c;
		}

		public Component GetComponent( Type type ) => components.FirstOrDefault( type.IsInstanceOfType );

		public Component GetComponentInChildren( Type type ) =>
			Engine.Tree( this ).Select( g => g.GetComponent( type ) ).FirstOrDefault( c => c != null );

		/// <summary>
		/// Calls the method on every script of the object and its children, converting the argument to
		/// the parameter's type.
		/// </summary>
		public void BroadcastMessage( string methodName, object value )
		{
			foreach( var s in Engine.Tree( this ).SelectMany( g => g.components ).OfType<MonoBehaviour>().ToList() )
				Engine.Send( s, methodName, value );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Camera camera => (Camera)GetComponent( typeof( Camera ) );

		public Component GetComponent( Type type ) => gameObject.GetComponent( type );
		public Component GetComponentInChildren( Type type ) => gameObject.GetComponentInChildren( type );
		public void BroadcastMessage( string methodName, object value ) => gameObject.BroadcastMessage( methodName, value );

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Runs the routine to its first yield now, and on from there in later frames.
		/// </summary>
		public void StartCoroutine( IEnumerator routine )
		{
			var c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add( c );
			c.Next();
		}
	}

	class Coroutine
	{
		public MonoBehaviour owner;
		public IEnumerator routine;
		public float wake;

		public void Next()
		{
			try
			{
				if( routine.MoveNext() )
				{
					wake = Time.time + ( routine.Current is WaitForSeconds w ? w.seconds : 0 );
					return;
				}
			}
			catch( Exception e )
			{
				Engine.Report( e );
			}
			Engine.routines.Remove( this );
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds( float seconds )
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent( Type requiredComponent )
		{
			type = requiredComponent;
		}
	}

	/// <summary>
	/// Children keep their local offset and turn from the parent, and move with it.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var p = position;
				var r = rotation;
				parentTransform?.children.Remove( this );
				parentTransform = value;
				parentTransform?.children.Add( this );
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse( parent.rotation ) * ( value - parent.position ) : value;
		}

		public Quaternion rotation
		{
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse( parent.rotation ) * value : value;
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation( value );
		}

		public void Rotate( Vector3 eulers )
		{
			localRotation = localRotation * Quaternion.Euler( eulers.x, eulers.y, eulers.z );
		}

		public void Rotate( float x, float y, float z )
		{
			Rotate( new Vector3( x, y, z ) );
		}

		public void LookAt( Transform target )
		{
			rotation = Quaternion.LookRotation( target.position - position );
		}
	}
}
