/*
 * Builds one mesh holding a single vertex per tile of a 128 by 128 hex grid and puts it on a new
 * scene object. CreateMapObject fills the shared static lists via CreateTileData, then
 * CreateObject copies them into a fresh Mesh. Each call clears and overwrites the previous data.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BaseMapFactory : MonoBehaviour {

	private static int MAP_SIZE = 128; // map edge length

	// tile parameter
	private static float HEX_SIDELENGTH = 1.0f;
	private static float SQRT3 = Mathf.Sqrt( 3.0f);
	/// <summary>
	/// X spacing is sqrt(3) side lengths, about 1.732, and Z spacing is 1.5 side lengths, which
	/// suits rows offset by half a tile.
	/// </summary>
	private static float HEX_DIST_FACTOR_X = SQRT3 * HEX_SIDELENGTH; // distance between tile centers x-axis
	private static float HEX_DIST_FACTOR_Z = 1.5f * HEX_SIDELENGTH; // distance between tile centers z-axis

	// mesh data containers
	static List<Vector3> m_vVerts = new List<Vector3>();
	static List<int> m_iTris = new List<int>();
	static List<Vector2> m_vUVs = new List<Vector2>();
	static List<Vector3> m_vNorms = new List<Vector3>();
	static List<Color> m_cVCol = new List<Color>();

	public static void CreateMapObject( string sName, Vector3 vPos) {
		CreateTileData();
		CreateObject( sName, vPos);
	}

	private static void CreateTileData( ) {
		m_vVerts.Clear(); m_iTris.Clear(); m_vUVs.Clear(); m_vNorms.Clear(); m_cVCol.Clear();

		for ( int z = 0; z < MAP_SIZE; z++) {
			for ( int x = 0; x < MAP_SIZE; x++) {
				// calculate tile position
				Vector3 tilePos = CalculateTileCenterPosition( x, z);

				// add data to mesh containers
				m_iTris.Add( m_vVerts.Count);
				// Three copies of the next vertex's index collapse each triangle onto one point;
				// 128 by 128 tiles give 16384 vertices and 49152 indices.
				m_iTris.Add( m_vVerts.Count);
				m_iTris.Add( m_vVerts.Count);
				m_vVerts.Add( tilePos);
				m_vNorms.Add( new Vector3( 0.0f, 1.0f, 0.0f));
				m_vUVs.Add( new Vector2( 0.5f, 0.5f));
				// Red and green hold the grid position scaled to 0..1, e.g. x = 127 gives 127 /
				// 127 = 1 and x = 0 gives 0.
				m_cVCol.Add( new Color( (float)x / ( MAP_SIZE -1), (float)z / ( MAP_SIZE -1), 0.0f, 0.0f));
			}
		}
	}

	private static void CreateObject( string sName, Vector3 vPos) {

		// create game object
		GameObject newGO = new GameObject( sName);
		MeshRenderer newMR = newGO.AddComponent<MeshRenderer>();
		MeshFilter newMF = newGO.AddComponent<MeshFilter>();
		newGO.transform.position = vPos;

		// add material
		newMR.material = Resources.Load("HextileMaterial") as Material;

		// calculate mesh
		newMF.sharedMesh = new Mesh();
		// Vertices are set before triangles because Unity rejects indices beyond the current
		// vertex count.
		newMF.sharedMesh.vertices = m_vVerts.ToArray();
		newMF.sharedMesh.colors = m_cVCol.ToArray();
		newMF.sharedMesh.triangles = m_iTris.ToArray();
		newMF.sharedMesh.uv = m_vUVs.ToArray();
		newMF.sharedMesh.normals = m_vNorms.ToArray();
	}

	public static Vector3 CalculateTileCenterPosition( int iX, int iZ) {

		float x = iX * HEX_DIST_FACTOR_X;
		float z = iZ * HEX_DIST_FACTOR_Z;

		// shift every second row by x-Axis
		if ( Mathf.Abs( iZ % 2) == 1) {
			// Odd rows, including negative ones where % yields -1, move by half the X spacing; (2,
			// 1) gives x = 3.464 + 0.866 = 4.33, z = 1.5.
			x += 0.5f * SQRT3 * HEX_SIDELENGTH;
		}

		return new Vector3( x, 0.0f, z);
	}
}
