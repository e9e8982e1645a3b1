// Plays the Unity player's part: sets the scene up, then runs a frame per line of standard input.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	static MonoBehaviour[] scripts;
	static Stopwatch clock;

	public static void Main() {
		SetUp();
		string line;
		while ( ( line = Console.ReadLine()) != null) {
			Frame( line);
			Texture2D map = HeightMap();
			// Counts the height-map pixels whose red channel is above zero, reading the texture as
			// 128 by 128 with pixel i at column i % 128 and row i / 128.
			int changed = Enumerable.Range( 0, 128 * 128).Count( i => map.GetPixel( i % 128, i / 128).r > 0);
			// scripts[0] is the CamScript that SetUp attached to "Main Camera".
			Transform cam = scripts[0].transform;
			Console.WriteLine( GameObject.Find( "FpsText").guiText.text + " " + cam.position + " " + cam.forward + " " + changed);
		}
	}

	public static Texture2D HeightMap() => GameObject.Find( "TheMap_0_0").GetComponent<MeshRenderer>().material.GetTexture( "_HeightTex") as Texture2D;

	public static void SetUp() {
		new GameObject( "FpsText").AddComponent<GUIText>();
		scripts = new MonoBehaviour[] { new GameObject( "Main Camera").AddComponent<CamScript>(), new GameObject( "Scene").AddComponent<Scene_1_main>() };
		Call( "Start");
		clock = Stopwatch.StartNew();
	}

	public static void Frame( string line) {
		// Appending four zeros pads short lines, and numbers past the fourth are ignored. For
		// example, "10 5" sets Mouse X to 10 and Mouse Y to 5, and Horizontal and Vertical to 0. A
		// token that is not a float makes float.Parse throw.
		float[] axes = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries).Select( float.Parse).Concat( new float[4]).ToArray();
		string[] names = { "Mouse X", "Mouse Y", "Horizontal", "Vertical" };
		for ( int i = 0; i < 4; i++) Input.axes[names[i]] = axes[i];
		// The first frame measures the time since SetUp, and every later frame measures the time
		// since the previous frame.
		Time.deltaTime = (float)clock.Elapsed.TotalSeconds;
		clock.Restart();
		Call( "Update");
		// Each routine advances one step per frame, and a routine is dropped once MoveNext reports
		// that it has finished.
		MonoBehaviour.coroutines.RemoveAll( routine => !routine.MoveNext());
	}

	static void Call( string method) {
		// Every script must declare a non-public instance method with this name; otherwise
		// GetMethod returns null and Invoke throws. The camera script runs before the scene
		// script.
		foreach ( MonoBehaviour script in scripts) script.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke( script, null);
	}
}
