// Stand-in for the Unity engine, which can't run here: the members the scripts call, no rendering, no GPU.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine;

public struct Vector2 {
	public float x, y;
	public Vector2( float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3( float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3( 0, 0, 0);
	public static Vector3 up => new Vector3( 0, 1, 0);
	public static Vector3 left => new Vector3( -1, 0, 0);
	public static Vector3 operator +( Vector3 a, Vector3 b) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator *( Vector3 a, float d) => new Vector3( a.x * d, a.y * d, a.z * d);
	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Color {
	public float r, g, b, a;
	public Color( float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion( float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion AngleAxis( float angle, Vector3 axis) {
		float half = angle * MathF.PI / 360, s = MathF.Sin( half);
		return new Quaternion( axis.x * s, axis.y * s, axis.z * s, MathF.Cos( half));
	}

	public static Quaternion operator *( Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	// q * v * conjugate(q)
	public static Vector3 operator *( Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion( v.x, v.y, v.z, 0) * new Quaternion( -q.x, -q.y, -q.z, q.w);
		return new Vector3( r.x, r.y, r.z);
	}
}

public static class Mathf {
	public static float Sqrt( float f) => MathF.Sqrt( f);
	public static float Abs( float f) => MathF.Abs( f);
	/// <summary>
	/// Math.Clamp throws when min exceeds max, whereas Unity's Mathf.Clamp returns a value without
	/// throwing.
	/// </summary>
	public static float Clamp( float value, float min, float max) => Math.Clamp( value, min, max);
}

public static class Random {
	public static int Range( int minInclusive, int maxExclusive) => System.Random.Shared.Next( minInclusive, maxExclusive);
}

public static class Time {
	public static float deltaTime; // set by the host
}

public static class Input {
	public static Dictionary<string, float> axes = new Dictionary<string, float>(); // set by the host
	public static float GetAxis( string axisName) => axes.GetValueOrDefault( axisName);
}

public static class Debug {
	public static void Log( object message) => Console.WriteLine( message);
}

public static class SystemInfo {
	/// <summary>
	/// These are fixed at false here, while Unity reports what the running device supports.
	/// </summary>
	public static bool supportsInstancing => false;
	public static bool supportsComputeShaders => false;
}

public class Object {
	public string name;
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
}

public class Transform : Component {
	public Vector3 position;
	public Quaternion localRotation = new Quaternion( 0, 0, 0, 1);
	public Vector3 forward => localRotation * new Vector3( 0, 0, 1);
	public Vector3 right => localRotation * new Vector3( 1, 0, 0);
}

public class GameObject : Object {
	static List<GameObject> all = new List<GameObject>();
	List<Component> components = new List<Component>();
	public Transform transform;

	public GameObject( string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		all.Add( this);
	}

	public static GameObject Find( string name) => all.Find( go => go.name == name);

	public T AddComponent<T>() where T : Component, new() {
		T component = new T { gameObject = this };
		components.Add( component);
		return component;
	}

	/// <summary>
	/// The transform is not stored in the component list, so GetComponent&lt;Transform&gt;() gives
	/// null here; Unity returns the Transform.
	/// </summary>
	public T GetComponent<T>() where T : Component => components.Find( c => c is T) as T;
	public GUIText guiText => GetComponent<GUIText>();
}

public class GUIText : Component {
	public string text;
}

public class MeshRenderer : Component {
	public Material material;
}

public class MeshFilter : Component {
	public Mesh sharedMesh;
}

public class Mesh {
	public Vector3[] vertices, normals;
	public Color[] colors;
	public int[] triangles;
	public Vector2[] uv;
}

public class Material : Object {
	Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
	public void SetTexture( string name, Texture texture) { textures[name] = texture; }
	public Texture GetTexture( string name) => textures.GetValueOrDefault( name);
}

public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {
	Color[] pixels;

	public Texture2D( int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

	public Color GetPixel( int x, int y) => pixels[y * width + x];
	public void SetPixel( int x, int y, Color color) { pixels[y * width + x] = color; }
	public void Apply() { } // no GPU: nothing to upload
}

public class WaitForSeconds {
	/// <summary>
	/// The seconds are ignored, so a routine yielding this resumes on the next frame, whereas Unity
	/// waits out the given time.
	/// </summary>
	public WaitForSeconds( float seconds) { } // the host steps routines once a frame
}

public class MonoBehaviour : Component {
	public static List<IEnumerator> coroutines = new List<IEnumerator>(); // stepped by the host each frame
	public void StartCoroutine( IEnumerator routine) => coroutines.Add( routine);
}

public static class Resources {
	/// <summary>
	/// A .mat file only yields an empty Material carrying the path as its name, with no textures or
	/// settings loaded from it as Unity would.
	/// </summary>
	public static Object Load( string path) {
		string file = Path.Combine( AppContext.BaseDirectory, "Resources", path);
		if ( File.Exists( file + ".mat")) return new Material { name = path };
		if ( !File.Exists( file + ".png")) return null;
		StbImage.stbi_set_flip_vertically_on_load( 1); // y = 0 is the bottom row
		ImageResult image = ImageResult.FromMemory( File.ReadAllBytes( file + ".png"), ColorComponents.RedGreenBlueAlpha);
		Texture2D texture = new Texture2D( image.Width, image.Height);
		byte[] d = image.Data;
		for ( int i = 0; i < image.Width * image.Height; i++) {
			texture.SetPixel( i % image.Width, i / image.Width, new Color( d[4 * i] / 255f, d[4 * i + 1] / 255f, d[4 * i + 2] / 255f, d[4 * i + 3] / 255f));
		}
		return texture;
	}
}
