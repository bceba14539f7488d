// Stand-in for Unity's Renderer, Camera, Texture, Texture2D and Font (no drawing: art files are not shipped).
using System;

namespace UnityEngine
{
	/// <summary>
	/// These textures carry no width, height or pixel data, unlike Unity's.
	/// </summary>
	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class Font : Object {}

	public class Renderer : Component
	{
		public bool enabled			= true;
		public int sortingOrder;
	}

	// A perspective camera (60 degrees high) looking along its +z, on a 720x1280 screen.
	public class Camera : Behaviour
	{
		const float k_fieldOfView = 60f;

		float aspect	{ get { return (float)Screen.width / Screen.height; } }

		static Camera s_main;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				if( (object)s_main != null && IsMain( s_main ) )
					return s_main;
				s_main = null;
				foreach( Component c in World.s_components )
				{
					Camera cam = c as Camera;
					if( (object)cam != null && IsMain( cam ) )
						return s_main = cam;
				}
				return null;
			}
		}
		static bool IsMain( Camera cam )
		{
			return cam.m_enabled && false == cam.m_destroyed && cam.m_gameObject.m_live && "MainCamera" == cam.m_gameObject.tag;
		}

		Vector3 WorldToViewportPoint( Vector3 position )
		{
			Vector3 c = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
			float t = (float)Math.Tan( k_fieldOfView * 0.5f * Mathf.Deg2Rad );
			float z = Math.Abs( c.z ) < 1E-6f ? 1E-6f : c.z;
			float vx = c.x / ( z * t * aspect ), vy = c.y / ( z * t );
			return new Vector3( ( vx + 1f ) * 0.5f, ( vy + 1f ) * 0.5f, c.z );
		}

		Vector3 ViewportToWorldPoint( Vector3 position )
		{
			float vx = position.x * 2f - 1f, vy = position.y * 2f - 1f, z = position.z;
			float t = (float)Math.Tan( k_fieldOfView * 0.5f * Mathf.Deg2Rad );
			Vector3 c = new Vector3( vx * z * t * aspect, vy * z * t, z );
			return transform.position + transform.rotation * c;
		}

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 v = WorldToViewportPoint( position );
			return new Vector3( v.x * Screen.width, v.y * Screen.height, v.z );
		}

		public Vector3 ScreenToWorldPoint( Vector3 position )
		{
			return ViewportToWorldPoint( ScreenToViewportPoint( position ) );
		}

		public Vector3 ScreenToViewportPoint( Vector3 position )
		{
			return new Vector3( position.x / Screen.width, position.y / Screen.height, position.z );
		}
	}
}
