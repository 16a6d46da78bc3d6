// Engine stand-in (plain, not the engine): the GUI records what it draws for the host to print,
// sound, animation and particles are records, and art (textures, clips, skins) is blank
// placeholders with a name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class AudioClip : Object { }

	public class GUIStyle
	{
		public string name;
	}

	public class GUISkin : Object
	{
		/// <summary>
		/// Any name gives a fresh style in this stub. In Unity, FindStyle gives null for a style
		/// the skin does not have.
		/// </summary>
		public GUIStyle FindStyle(string styleName) { return new GUIStyle { name = styleName }; }
	}

	public static class GUI
	{
		public static GUISkin skin;
		internal static readonly Stack<Rect> offsets = new Stack<Rect>();

		static void Record(string kind, Rect rect, string text)
		{
			foreach (Rect group in offsets) { rect.x += group.x; rect.y += group.y; }
			Engine.Drawn.Add(kind + " " + rect + " " + text);
		}

		public static void Label(Rect position, string text) { Record("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, image ? image.name : "none"); }

		// True in the frame the host clicks this label.
		public static bool Button(Rect position, string text)
		{
			Record("button", position, text);
			if (Engine.Click != text) return false;
			Engine.Click = null;
			return true;
		}

		public static void BeginGroup(Rect position) { offsets.Push(position); }
		public static void EndGroup() { offsets.Pop(); }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public void PlayOneShot(AudioClip clip) { Engine.Sounds.Add(clip ? clip.name : "none"); }
		public void Stop() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { Engine.Sounds.Add(clip.name); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Camera : Behaviour { }

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The clip last played or crossfaded to.</summary>
		public string playing;

		public AnimationState this[string clip]
		{
			get
			{
				if (!states.TryGetValue(clip, out AnimationState state)) states[clip] = state = new AnimationState();
				return state;
			}
		}

		public void CrossFade(string clip) { playing = clip; }
		/// <summary>
		/// Play does nothing in this stub, unlike Unity, where it starts the default clip.
		/// </summary>
		public void Play() { }
	}

	public struct Particle
	{
		public float energy;
		public Color color;
		public Vector3 position;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public Particle[] particles = new Particle[0];
		public int particleCount { get { return particles.Length; } }
	}

	public static class Gizmos
	{
		internal static readonly List<string> icons = new List<string>();
		public static void DrawIcon(Vector3 center, string name) { icons.Add(name + " " + center); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}
