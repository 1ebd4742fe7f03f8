/*
 * Rewrites every vertex height of this object's mesh each frame from time-shifted Perlin noise at
 * its x and z, animating waves.
 */
using UnityEngine;
    
public class PerlinAnimateMesh : MonoBehaviour {
	public float perlinScale = 4.56f;
	public float waveSpeed = 1;
	public float waveHeight = 2.0f;

	Mesh mesh;

	void Update() {
		AnimateMesh ();
	}

	void AnimateMesh()
	{
		if (!mesh) {
			mesh = GetComponent<MeshFilter> ().mesh;
		}
		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < vertices.Length; i++) {
			float xCoord = vertices [i].x * perlinScale + Time.timeSinceLevelLoad * waveSpeed;
			float zCoord = vertices [i].z * perlinScale + Time.timeSinceLevelLoad * waveSpeed;
			// Subtracting 0.5 centres the roughly 0–1 noise on zero, so waveHeight 2 gives heights
			// of about −1 to 1.
			vertices [i].y = (Mathf.PerlinNoise (xCoord, zCoord) - 0.5f) * waveHeight;
		}
		mesh.vertices = vertices;
	}
}
