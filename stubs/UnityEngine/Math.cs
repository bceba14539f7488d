// Stand-in for Unity's math value types (Vector2/3, Quaternion, Color, Bounds, Mathf, Random).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 zero	{ get { return new Vector2( 0f, 0f ); } }
		public static Vector2 up	{ get { return new Vector2( 0f, 1f ); } }

		public float magnitude		{ get { return (float)Math.Sqrt( x * x + y * y ); } }
		public float sqrMagnitude	{ get { return x * x + y * y; } }

		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator -( Vector2 a ) { return new Vector2( -a.x, -a.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator *( float d, Vector2 a ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator /( Vector2 a, float d ) { return new Vector2( a.x / d, a.y / d ); }
		public static bool operator ==( Vector2 a, Vector2 b ) { return ( a - b ).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=( Vector2 a, Vector2 b ) { return !( a == b ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0f ); }

		public override bool Equals( object o ) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1})", x, y ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero		{ get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one		{ get { return new Vector3( 1f, 1f, 1f ); } }
		public static Vector3 up		{ get { return new Vector3( 0f, 1f, 0f ); } }
		public static Vector3 down		{ get { return new Vector3( 0f, -1f, 0f ); } }
		public static Vector3 right		{ get { return new Vector3( 1f, 0f, 0f ); } }
		public static Vector3 forward	{ get { return new Vector3( 0f, 0f, 1f ); } }

		public float magnitude		{ get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public float sqrMagnitude	{ get { return x * x + y * y + z * z; } }
		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1E-05f ? this / m : zero;
			}
		}

		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}
		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }

		public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Vector3( a.x + ( b.x - a.x ) * t, a.y + ( b.y - a.y ) * t, a.z + ( b.z - a.z ) * t );
		}

		// Interpolates direction by angle and length linearly.
		public static Vector3 Slerp( Vector3 a, Vector3 b, float t )
		{
			t = Mathf.Clamp01( t );
			float ma = a.magnitude;
			float mb = b.magnitude;
			if( ma < 1E-05f || mb < 1E-05f )
				return Lerp( a, b, t );

			Vector3 na = a / ma;
			Vector3 nb = b / mb;
			float dot = Mathf.Clamp( Dot( na, nb ), -1f, 1f );
			float angle = (float)Math.Acos( dot );
			float len = ma + ( mb - ma ) * t;
			if( angle < 1E-05f )
				return Lerp( na, nb, t ).normalized * len;

			Vector3 dir;
			if( Math.PI - angle < 1E-05f )
			{
				// Opposite: turn about any axis perpendicular to a.
				Vector3 axis = Cross( na, Math.Abs( na.x ) < 0.9f ? right : up ).normalized;
				dir = Quaternion.AngleAxis( angle * t * Mathf.Rad2Deg, axis ) * na;
			}
			else
			{
				float s = (float)Math.Sin( angle );
				dir = na * ( (float)Math.Sin( ( 1f - t ) * angle ) / s ) + nb * ( (float)Math.Sin( t * angle ) / s );
			}
			return dir * len;
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }

		public override bool Equals( object o ) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}


	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		public static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			Vector3 n = axis.normalized;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin( h );
			return new Quaternion( n.x * s, n.y * s, n.z * s, (float)Math.Cos( h ) );
		}

		// Unity's order: z, then x, then y (about world axes).
		public static Quaternion Euler( float x, float y, float z )
		{
			return AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward );
		}
		public static Quaternion Euler( Vector3 euler ) { return Euler( euler.x, euler.y, euler.z ); }

		public Vector3 eulerAngles
		{
			get
			{
				// Rotation matrix entries of R = Ry * Rx * Rz.
				float m02 = 2f * ( x * z + w * y );
				float m12 = 2f * ( y * z - w * x );
				float m22 = 1f - 2f * ( x * x + y * y );
				float m10 = 2f * ( x * y + w * z );
				float m11 = 1f - 2f * ( x * x + z * z );
				float m00 = 1f - 2f * ( y * y + z * z );
				float m20 = 2f * ( x * z - w * y );

				float sx = Mathf.Clamp( -m12, -1f, 1f );
				float ex = (float)Math.Asin( sx );
				float ey, ez;
				if( Math.Abs( sx ) < 0.9999f )
				{
					ey = (float)Math.Atan2( m02, m22 );
					ez = (float)Math.Atan2( m10, m11 );
				}
				else
				{
					ey = (float)Math.Atan2( -m20, m00 );
					ez = 0f;
				}
				return new Vector3( Wrap( ex * Mathf.Rad2Deg ), Wrap( ey * Mathf.Rad2Deg ), Wrap( ez * Mathf.Rad2Deg ) );
			}
		}

		static float Wrap( float a )
		{
			a %= 360f;
			if( a < 0f ) a += 360f;
			return a;
		}


		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			Vector3 vz = forward.normalized;
			// A zero forward gives identity with no message in this stub; Unity also returns
			// identity but logs that the look rotation viewing vector is zero.
			if( vz.sqrMagnitude < 1E-10f )
				return identity;
			Vector3 vx = Vector3.Cross( upwards, vz ).normalized;
			if( vx.sqrMagnitude < 1E-10f )
				vx = Vector3.Cross( Math.Abs( vz.y ) < 0.9f ? Vector3.up : Vector3.right, vz ).normalized;
			Vector3 vy = Vector3.Cross( vz, vx );
			return FromBasis( vx, vy, vz );
		}


		// Columns of the rotation matrix are the basis vectors.
		static Quaternion FromBasis( Vector3 c0, Vector3 c1, Vector3 c2 )
		{
			float m00 = c0.x, m10 = c0.y, m20 = c0.z;
			float m01 = c1.x, m11 = c1.y, m21 = c1.z;
			float m02 = c2.x, m12 = c2.y, m22 = c2.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if( trace > 0f )
			{
				float s = (float)Math.Sqrt( trace + 1f ) * 2f;
				q = new Quaternion( ( m21 - m12 ) / s, ( m02 - m20 ) / s, ( m10 - m01 ) / s, 0.25f * s );
			}
			else if( m00 > m11 && m00 > m22 )
			{
				float s = (float)Math.Sqrt( 1f + m00 - m11 - m22 ) * 2f;
				q = new Quaternion( 0.25f * s, ( m01 + m10 ) / s, ( m02 + m20 ) / s, ( m21 - m12 ) / s );
			}
			else if( m11 > m22 )
			{
				float s = (float)Math.Sqrt( 1f + m11 - m00 - m22 ) * 2f;
				q = new Quaternion( ( m01 + m10 ) / s, 0.25f * s, ( m12 + m21 ) / s, ( m02 - m20 ) / s );
			}
			else
			{
				float s = (float)Math.Sqrt( 1f + m22 - m00 - m11 ) * 2f;
				q = new Quaternion( ( m02 + m20 ) / s, ( m12 + m21 ) / s, 0.25f * s, ( m10 - m01 ) / s );
			}
			return q;
		}

		public static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x, -q.y, -q.z, q.w ); }

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				( 1f - ( yy + zz ) ) * v.x + ( xy - wz ) * v.y + ( xz + wy ) * v.z,
				( xy + wz ) * v.x + ( 1f - ( xx + zz ) ) * v.y + ( yz - wx ) * v.z,
				( xz - wy ) * v.x + ( yz + wx ) * v.y + ( 1f - ( xx + yy ) ) * v.z );
		}

		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w ); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color( float r, float g, float b ) { this.r = r; this.g = g; this.b = b; this.a = 1f; }

		public static Color red		{ get { return new Color( 1f, 0f, 0f, 1f ); } }
		public static Color green	{ get { return new Color( 0f, 1f, 0f, 1f ); } }
		public static Color white	{ get { return new Color( 1f, 1f, 1f, 1f ); } }

		public static Color operator *( Color a, Color b ) { return new Color( a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a ); }
		public static Color operator *( Color a, float d ) { return new Color( a.r * d, a.g * d, a.b * d, a.a * d ); }
		/// <summary>
		/// Each channel must match exactly in this stub, whereas Unity's Color equality allows a
		/// small tolerance, as its Vector2 and Vector3 equality here do.
		/// </summary>
		public static bool operator ==( Color a, Color b ) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=( Color a, Color b ) { return !( a == b ); }


		public override bool Equals( object o ) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ ( g.GetHashCode() << 2 ) ^ ( b.GetHashCode() >> 2 ) ^ ( a.GetHashCode() >> 1 ); }
		public override string ToString() { return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a ); }
	}


	public struct Bounds
	{
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds( Vector3 center, Vector3 size ) { m_center = center; m_extents = size * 0.5f; }

		public Vector3 center	{ get { return m_center; } }
		public Vector3 size		{ get { return m_extents * 2f; } }
		public Vector3 extents	{ get { return m_extents; } }
		public Vector3 min		{ get { return m_center - m_extents; } }
		public Vector3 max		{ get { return m_center + m_extents; } }
	}

	public static class Mathf
	{
		public const float Deg2Rad		= (float)( Math.PI / 180.0 );
		public const float Rad2Deg		= (float)( 180.0 / Math.PI );
		public const float Infinity		= float.PositiveInfinity;
		public const float Epsilon		= float.Epsilon;

		public static int Abs( int v ) { return Math.Abs( v ); }
		public static float Abs( float v ) { return Math.Abs( v ); }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Clamp( int v, int min, int max ) { return v < min ? min : ( v > max ? max : v ); }
		public static float Clamp( float v, float min, float max ) { return v < min ? min : ( v > max ? max : v ); }
		public static float Clamp01( float v ) { return v < 0f ? 0f : ( v > 1f ? 1f : v ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }

		public static bool Approximately( float a, float b )
		{
			return Math.Abs( b - a ) < Math.Max( 1E-06f * Math.Max( Math.Abs( a ), Math.Abs( b ) ), Epsilon * 8f );
		}
	}

	// Seeded the same on every Host.Reset, so runs repeat.
	public static class Random
	{
		/// <summary>
		/// Unity instead seeds its generator differently each time the player starts, unless
		/// Random.InitState is called.
		/// </summary>
		internal static System.Random s_random = new System.Random( 12345 );

		// Max is exclusive for ints, inclusive for floats.
		public static int Range( int min, int max ) { return max <= min ? min : s_random.Next( min, max ); }
		public static float Range( float min, float max ) { return min + (float)s_random.NextDouble() * ( max - min ); }
		public static float value { get { return (float)s_random.NextDouble(); } }
	}
}
