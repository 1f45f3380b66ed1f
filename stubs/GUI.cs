// Stand-in for the Unity engine: immediate-mode GUI without drawing or layout. Every label, button,
// texture and window of a frame is recorded with its visible rect for the host to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent( string text )
		{
			this.text = text;
		}

		public GUIContent( string text, Texture image )
		{
			this.text = text;
			this.image = image;
		}
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUISkin : Object
	{
		public GUIStyle GetStyle( string styleName ) => new GUIStyle { name = styleName };
	}

	public enum EventType { Layout, MouseUp, Repaint }

	/// <summary>
	/// As in Unity, OnGUI runs once per event: a layout before each, a mouse-up for a click, and a
	/// repaint last in the frame.
	/// </summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public struct Drawn
	{
		public string kind, text, image;
		public Rect rect;
		public Color color;
	}

	public static class GUI
	{
		public delegate void WindowFunction( int id );

		/// <summary>
		/// What the last frame drew, in order.
		/// </summary>
		public static List<Drawn> drawn = new List<Drawn>();
		public static Color color = Color.white;
		static GUISkin current = new GUISkin();
		static Stack<(Vector2 origin, Rect clip)> groups = new Stack<(Vector2, Rect)>();
		static List<(int id, Rect rect, WindowFunction func, string text)> windows = new List<(int, Rect, WindowFunction, string)>();
		internal static Rect window;

		/// <summary>
		/// Setting null keeps a default skin.
		/// </summary>
		public static GUISkin skin
		{
			get => current;
			set => current = value ?? new GUISkin();
		}

		static (Vector2 origin, Rect clip) group => groups.Count > 0 ? groups.Peek() : ( new Vector2( 0, 0 ), new Rect( 0, 0, Screen.width, Screen.height ) );

		/// <summary>
		/// The rect on screen: moved by the open group and clipped to it.
		/// </summary>
		static Rect Visible( Rect r )
		{
			var ( o, c ) = group;
			float x = Math.Max( r.x + o.x, c.x ), y = Math.Max( r.y + o.y, c.y );
			return new Rect( x, y, Math.Max( 0, Math.Min( r.x + o.x + r.width, c.x + c.width ) - x ), Math.Max( 0, Math.Min( r.y + o.y + r.height, c.y + c.height ) - y ) );
		}

		/// <summary>
		/// Records the item on a repaint; true on a click's mouse-up inside it.
		/// </summary>
		internal static bool Draw( string kind, Rect r, GUIContent content )
		{
			var v = Visible( r );
			if( Event.current.type == EventType.Repaint )
				drawn.Add( new Drawn { kind = kind, rect = v, text = content.text, image = content.image ? content.image.name : null, color = color } );
			return Event.current.type == EventType.MouseUp && Input.click is Vector2 p && v.Contains( p );
		}

		public static bool Button( Rect position, string text ) => Draw( "button", position, new GUIContent( text ) );
		public static bool Button( Rect position, GUIContent content ) => Draw( "button", position, content );
		public static void Label( Rect position, string text ) => Draw( "label", position, new GUIContent( text ) );
		public static void Label( Rect position, GUIContent content ) => Draw( "label", position, content );
		public static void Label( Rect position, GUIContent content, GUIStyle style ) => Draw( "label", position, content );

		public static void DrawTexture( Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill ) =>
			Draw( "texture", position, new GUIContent( null, image ) );

		public static void BeginGroup( Rect position )
		{
			var o = group.origin;
			groups.Push( ( new Vector2( o.x + position.x, o.y + position.y ), Visible( position ) ) );
		}

		public static void EndGroup()
		{
			groups.Pop();
		}

		/// <summary>
		/// As in Unity, the window's function runs after the script's OnGUI has returned.
		/// </summary>
		public static Rect Window( int id, Rect clientRect, WindowFunction func, string text, GUIStyle style )
		{
			windows.Add( ( id, clientRect, func, text ) );
			return clientRect;
		}

		internal static void RunWindows()
		{
			groups.Clear();
			var open = windows.ToArray();
			windows.Clear();
			foreach( var w in open )
			{
				window = w.rect;
				Draw( "window", w.rect, new GUIContent( w.text ) );
				try
				{
					w.func( w.id );
				}
				catch( Exception e )
				{
					Engine.Report( e );
				}
			}
		}
	}

	/// <summary>
	/// No layout engine: each item takes its window's rect, so a button is hit by a click in its window.
	/// </summary>
	public static class GUILayout
	{
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void Label( string text ) => GUI.Draw( "label", GUI.window, new GUIContent( text ) );
		public static bool Button( string text ) => GUI.Draw( "button", GUI.window, new GUIContent( text ) );
	}

	public enum ScaleMode { StretchToFill }
}
