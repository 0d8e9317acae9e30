// Stand-in for the Unity engine, not Unity itself: the components, assets and GUI that the game's
// scripts call, with only those members, plus what the example reads of what OnGUI drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour { }

	public class Halo : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 1, FreezeRotationY = 2, FreezeRotationZ = 4 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	/// <summary>All the physics there is: the wheel's rpm follows its torques.</summary>
	public class WheelCollider : Collider
	{
		public float radius, rpm, motorTorque, brakeTorque, steerAngle;

		/// <summary>Motor torque turns the wheel; brake torque slows it against the way it turns, never past a stop.</summary>
		internal void Turn()
		{
			float step = Time.fixedDeltaTime * Time.timeScale;
			float next = rpm + motorTorque * step, brake = brakeTorque * step;
			rpm = next > 0 ? Math.Max(0, next - brake) : Math.Min(0, next + brake);
		}
	}

	/// <summary>An on-screen button; pixelInset is in screen pixels, y up.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	public record GUIStyle
	{
		public string name;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public record GUIStyleState
	{
		public Color textColor;
	}

	/// <summary>One thing that OnGUI drew: its rect, text or texture, font size, and the rotation it was drawn with.</summary>
	public record Drawn(string kind, Rect rect, string text, int fontSize, float rotation);

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static Color color;
		public static Matrix4x4 matrix;
		/// <summary>The frame's click, in GUI pixels (y down).</summary>
		public static Vector2? click;
		public static List<Drawn> drawn = new List<Drawn>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn("label", position, text, style.fontSize, matrix.angle));
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(new Drawn("texture", position, image?.name, 0, matrix.angle));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn("button", position, style.name, style.fontSize, matrix.angle));
			return click is Vector2 point && position.Contains(point);
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = new Matrix4x4(GUI.matrix.angle + angle, pivotPoint);
		}
	}
}

namespace UnityEngine.UI
{
	public class RectTransform
	{
		public Rect rect;
	}

	public class Text : Component
	{
		public string text;
		public Color color;
		public RectTransform rectTransform = new RectTransform();
	}
}
