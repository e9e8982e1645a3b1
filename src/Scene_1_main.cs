/*
 * Builds the hex map, looks it up by name to place it, then runs a coroutine that rewrites 20
 * random heightmap pixels per frame and passes the texture to the map's material.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Scene_1_main : MonoBehaviour {

	private static Texture2D HEIGHTMAP1;

	void Start () {

		// load heightmap
		HEIGHTMAP1 = Resources.Load( "HeightMap1") as Texture2D;

		// create tileset
		for ( int z = 0; z < 1; z++) {
			for ( int x = 0; x < 1; x++) {

				BaseMapFactory.CreateMapObject( "TheMap_" + z.ToString() + "_" + x.ToString(), Vector3.zero);
				GameObject mapGO = GameObject.Find( "TheMap_" + z.ToString() + "_" + x.ToString());
				// Offsets equal 128 tiles times each spacing, one full map extent, so maps would
				// sit edge to edge; both loops run once here.
				mapGO.transform.position = new Vector3( 
					128.0f * Mathf.Sqrt(3) * x, 
					0.0f, 128.0f * z * 1.5f);
			}
		}
		StartCoroutine(ChangeTextures());
	}

	void Update() {

		GameObject.Find( "FpsText").guiText.text = ( Time.deltaTime).ToString();
	}

	IEnumerator ChangeTextures() {
		// modify some pixels every frame to simulate destructive terrain
		while ( true) {
			
			// modify texture
			for ( int i = 0; i < 20; i++) {          
				int x = UnityEngine.Random.Range( 0, 127);
				int y = UnityEngine.Random.Range( 0, 127);
				Color color = HEIGHTMAP1.GetPixel( x, y);
				// A pixel's red band picks one of three gray levels; red at or above 129/255 falls
				// through to black.
				if ( color.r * 255 < 1.0f) {
					color.r = 0.2509804f;
					color.g = 0.2509804f;
					color.b = 0.2509804f;
				}
				else if ( color.r * 255 < 65.0f) {
					color.r = 0.5019608f;
					color.g = 0.5019608f;
					color.b = 0.5019608f;
				}
				else if ( color.r * 255 < 129.0f) {
					color.r = 0.7529412f;
					color.g = 0.7529412f;
					color.b = 0.7529412f;
				}
				else {
					color.r = 0.0f;
					color.g = 0.0f;
					color.b = 0.0f;
				}
				HEIGHTMAP1.SetPixel( x, y, color);
			}
			// Apply uploads the SetPixel edits to the GPU; without it the material keeps sampling
			// the old pixels.
			HEIGHTMAP1.Apply();
			GameObject.Find( "TheMap_0_0").GetComponent<MeshRenderer>().material.SetTexture( "_HeightTex", HEIGHTMAP1);
			// A zero-second wait resumes the loop on the next frame.
			yield return new WaitForSeconds( 0.0f);
		}
	}
}
