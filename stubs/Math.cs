// Stand-in for the Unity engine: vectors, quaternions, matrices, colours, rects and Mathf, with
// rotations and the matrix inverse handed to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	/// <summary>
	/// A zero vector gives NaN components here, unlike Unity, whose Normalize sets a vector shorter
	/// than a small epsilon to zero.
	/// </summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3( N.Vector3 v ) : this( v.X, v.Y, v.Z ) { }
		internal N.Vector3 n => new N.Vector3( x, y, z );

		public static Vector3 zero => new Vector3( 0, 0, 0 );
		public static Vector3 up => new Vector3( 0, 1, 0 );
		public static Vector3 right => new Vector3( 1, 0, 0 );
		public static Vector3 forward => new Vector3( 0, 0, 1 );

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt( sqrMagnitude );

		public void Normalize()
		{
			this = this / magnitude;
		}

		public static float Dot( Vector3 a, Vector3 b ) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		public static Vector3 operator -( Vector3 a ) => new Vector3( -a.x, -a.y, -a.z );
		public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );
		public static Vector3 operator *( float d, Vector3 a ) => a * d;
		public static Vector3 operator /( Vector3 a, float d ) => new Vector3( a.x / d, a.y / d, a.z / d );
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static float Dot( Vector4 a, Vector4 b ) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Vector4 operator *( Vector4 a, float d ) => new Vector4( a.x * d, a.y * d, a.z * d, a.w * d );
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		Quaternion( N.Quaternion q ) : this( q.X, q.Y, q.Z, q.W ) { }
		N.Quaternion n => new N.Quaternion( x, y, z, w );

		public static Quaternion identity => new Quaternion( 0, 0, 0, 1 );

		/// <summary>
		/// Turns z degrees about z, then x about x, then y about y.
		/// </summary>
		public static Quaternion Euler( float x, float y, float z ) =>
			new Quaternion( N.Quaternion.CreateFromYawPitchRoll( y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad ) );

		public static Quaternion Inverse( Quaternion q ) => new Quaternion( N.Quaternion.Inverse( q.n ) );

		/// <summary>
		/// The rotation whose forward is the given direction and whose up stays as near world up as it can.
		/// </summary>
		public static Quaternion LookRotation( Vector3 forward )
		{
			// A zero forward makes every component NaN here, unlike Unity, which logs that the
			// viewing vector is zero and returns the identity.
			var f = N.Vector3.Normalize( forward.n );
			var r = N.Vector3.Normalize( N.Vector3.Cross( N.Vector3.UnitY, f ) );
			var u = N.Vector3.Cross( f, r );
			return new Quaternion( N.Quaternion.CreateFromRotationMatrix( new N.Matrix4x4( r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1 ) ) );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b ) => new Quaternion( a.n * b.n );
		public static Vector3 operator *( Quaternion q, Vector3 v ) => new Vector3( N.Vector3.Transform( v.n, q.n ) );
	}

	/// <summary>
	/// Column-vector matrix as Unity's: the single index runs down the columns, index = row + 4 * column.
	/// </summary>
	public struct Matrix4x4
	{
		N.Matrix4x4 m;

		public float this[int row, int column]
		{
			get => m[row, column];
			set => m[row, column] = value;
		}

		public float this[int index]
		{
			get => m[index % 4, index / 4];
			set => m[index % 4, index / 4] = value;
		}

		public static Matrix4x4 identity => new Matrix4x4 { m = N.Matrix4x4.Identity };

		public Matrix4x4 inverse
		{
			get
			{
				N.Matrix4x4.Invert( m, out var i );
				return new Matrix4x4 { m = i };
			}
		}

		public static Vector4 operator *( Matrix4x4 a, Vector4 v )
		{
			var r = N.Vector4.Transform( new N.Vector4( v.x, v.y, v.z, v.w ), N.Matrix4x4.Transpose( a.m ) );
			return new Vector4( r.X, r.Y, r.Z, r.W );
		}

		public Vector3 MultiplyPoint( Vector3 p )
		{
			var r = this * new Vector4( p.x, p.y, p.z, 1 );
			return new Vector3( r.x, r.y, r.z ) / r.w;
		}

		public Vector3 MultiplyVector( Vector3 v )
		{
			var r = this * new Vector4( v.x, v.y, v.z, 0 );
			return new Vector3( r.x, r.y, r.z );
		}

		/// <summary>
		/// OpenGL-style projection: camera space looks down -z, and the near and far planes land on z -1 and 1.
		/// </summary>
		public static Matrix4x4 Perspective( float fov, float aspect, float zNear, float zFar )
		{
			var f = 1 / (float)Math.Tan( fov * Mathf.Deg2Rad / 2 );
			var p = new Matrix4x4();
			p[0, 0] = f / aspect;
			p[1, 1] = f;
			p[2, 2] = ( zFar + zNear ) / ( zNear - zFar );
			p[2, 3] = 2 * zFar * zNear / ( zNear - zFar );
			p[3, 2] = -1;
			return p;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color( 1, 1, 1, 1 );
		public static implicit operator Vector4( Color c ) => new Vector4( c.r, c.g, c.b, c.a );
		public static implicit operator Color( Vector4 v ) => new Color( v.x, v.y, v.z, v.w );
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains( Vector2 point ) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180;

		public static float Sign( float f ) => f >= 0 ? 1 : -1;
		public static float Round( float f ) => (float)Math.Round( f );
		public static float Abs( float f ) => Math.Abs( f );
		public static float Pow( float f, float p ) => (float)Math.Pow( f, p );
		/// <summary>
		/// Math.Clamp throws ArgumentException when min is greater than max, unlike Unity's
		/// Mathf.Clamp, which never throws.
		/// </summary>
		public static float Clamp( float value, float min, float max ) => Math.Clamp( value, min, max );
		public static float Lerp( float a, float b, float t ) => a + ( b - a ) * Math.Clamp( t, 0, 1 );
	}
}
