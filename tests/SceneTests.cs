/*
 * Tests the scene through Program and BaseMapFactory, with xUnit running the cases. The static
 * constructor runs SetUp once and captures what Start writes to the console, and each test then
 * either steps frames with Program.Frame or calls BaseMapFactory directly. State carries from test
 * to test through GameObject's static object list, the camera and the height map. Each frame test
 * therefore first puts back whatever state it checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests share one scene and never run in parallel.
public class SceneTests {
	static readonly StringWriter startLog = new StringWriter();

	static SceneTests() {
		TextWriter console = Console.Out;
		// Debug.Log writes to the console, so the camera's Start output lands in startLog.
		// Restoring the writer keeps later output out of the log.
		Console.SetOut( startLog);
		Program.SetUp();
		Console.SetOut( console);
	}

	/// <summary>
	/// Vectors count as equal when both print the same to two decimals, so float noise such as
	/// 0.49999 against 0.5 passes.
	/// </summary>
	static void Near( Vector3 expected, Vector3 actual) => Assert.Equal( expected.ToString(), actual.ToString());

	[Fact]
	public void MapIsOnePointPerTileOnEveryCall() {
		BaseMapFactory.CreateMapObject( "Second", new Vector3( 1, 2, 3));
		GameObject map = GameObject.Find( "Second");
		Mesh mesh = map.GetComponent<MeshFilter>().sharedMesh;
		int[] ids = Enumerable.Range( 0, 128 * 128).ToArray();
		Assert.Equal( new Vector3( 1, 2, 3), map.transform.position);
		Assert.Equal( "HextileMaterial", map.GetComponent<MeshRenderer>().material.name);
		// One vertex per tile in row-major order, where index i is column i % 128 and row i / 128.
		Assert.Equal( ids.Select( i => BaseMapFactory.CalculateTileCenterPosition( i % 128, i / 128)), mesh.vertices);
		Assert.Equal( ids.SelectMany( i => new[] { i, i, i }), mesh.triangles);
		Assert.Equal( ids.Select( i => Vector3.up), mesh.normals);
		Assert.Equal( ids.Select( i => new Vector2( 0.5f, 0.5f)), mesh.uv);
		// The colour holds the tile coordinates scaled to 0..1; for example, i = 255 is tile (127,
		// 1), so r is 1 and g is 1/127.
		Assert.Equal( ids.Select( i => new Color( i % 128 / 127f, i / 128 / 127f, 0, 0)), mesh.colors);
	}

	[Fact]
	public void TileCentresFollowTheHexLayout() {
		Func<int, int, Vector3> at = BaseMapFactory.CalculateTileCenterPosition;
		float s = MathF.Sqrt( 3);
		// The expected centres fit x = √3 × (column + 0.5 on odd rows) and z = 1.5 × row. The case
		// (-1, -1) expects a negative odd row to shift by half as well.
		Assert.Equal( new Vector3( 2 * s, 0, 3), at( 2, 2));
		Assert.Equal( new Vector3( 1.5f * s, 0, 1.5f), at( 1, 1));
		Assert.Equal( new Vector3( -0.5f * s, 0, -1.5f), at( -1, -1));
	}

	[Fact]
	public void SceneStartsWithTheMapAndItsHeightMap() {
		Program.Frame( "");
		Assert.Equal( Vector3.zero, GameObject.Find( "TheMap_0_0").transform.position);
		Assert.Equal( ( 128, 128), ( Program.HeightMap().width, Program.HeightMap().height));
	}

	[Fact]
	public void FpsTextShowsTheFrameTime() {
		Program.Frame( "");
		Assert.Equal( Time.deltaTime.ToString(), GameObject.Find( "FpsText").guiText.text);
	}

	[Fact]
	public void CameraStartLogsTheCapabilities() {
		Assert.Contains( "SystemInfo.supportsInstancing: False", startLog.ToString());
		Assert.Contains( "SystemInfo.supportsComputeShaders: False", startLog.ToString());
	}

	[Fact]
	public void FramesStepAtMostTwentyPixelsOneGreyBandUp() {
		Texture2D map = Program.HeightMap();
		bool[] stepped = new bool[4];
		for ( int frame = 0; frame < 10; frame++) {
			// Resets every pixel each frame so that pixel i starts in grey band i % 4, with red
			// values of 0, 64, 128 and 192 out of 255.
			for ( int i = 0; i < 128 * 128; i++) map.SetPixel( i % 128, i / 128, new Color( i % 4 * 64 / 255f, 0, 0, 1));
			Program.Frame( "");
			int changed = 0;
			for ( int i = 0; i < 128 * 128; i++) {
				Color c = map.GetPixel( i % 128, i / 128);
				// Dividing the 0..255 value by 64 recovers the band; for example, red 128/255
				// gives 128 / 64 = 2.
				int band = (int)MathF.Round( c.r * 255) / 64;
				if ( band == i % 4) continue;
				changed++;
				Assert.Equal( new[] { c.r, c.r }, new[] { c.g, c.b });
				// a pixel picked twice in one frame steps twice
				Assert.Contains( band, new[] { ( i + 1) % 4, ( i + 2) % 4 });
				stepped[i % 4] |= band == ( i + 1) % 4;
			}
			Assert.InRange( changed, 1, 20);
		}
		// Across the ten frames, every starting band, 3 included with its wrap to 0, must have
		// been stepped once at least one time.
		Assert.All( stepped, Assert.True);
	}

	[Fact]
	public void CameraTurnsClampsPitchAndFlies() {
		// only this test turns the camera, so it starts facing +z
		Transform cam = GameObject.Find( "Main Camera").transform;
		Vector3 start = cam.position;
		Program.Frame( "10 5 2 1");
		// Mouse X 10 and Mouse Y 5 are expected to give a 30° yaw and a 15° pitch: the x and z
		// parts are sin 30° and cos 30°, each scaled by cos 15°.
		float c = MathF.Cos( MathF.PI / 12), s = MathF.Sin( MathF.PI / 12);
		Vector3 forward = new Vector3( 0.5f * c, s, 0.8660254f * c);
		Near( forward, cam.forward);
		// Vertical 1 is expected to move 0.3 along forward, and Horizontal 2 to move 0.6 along the
		// yawed right vector with no pitch. No deltaTime factor enters the expected position.
		Near( start + forward * 0.3f + new Vector3( 0.8660254f, 0, -0.5f) * 0.6f, cam.position);
		Program.Frame( "0 100 0 0");
		// Mouse Y 100 would pitch far past vertical, so facing straight up shows that the pitch
		// stops at 90°.
		Near( Vector3.up, cam.forward);
	}
}
