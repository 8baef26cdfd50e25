/*
 * Caches this object's skinned-mesh material so callers can swap its main texture or tint it.
 * SetMaterialColor answers the same broadcast message as SetMatrialColor.
 */
using UnityEngine;

public class SetTexture : MonoBehaviour {
	
	public Texture2D[] textures;
	
	Material mtl;

	void Awake() {
		mtl = GetComponent<SkinnedMeshRenderer>().material;

	}

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Only ids 0, 1 and 2 change the texture; any other id leaves it as it is.
	/// </summary>
	public void SetGoblinTexture(int id) {

		if (id == 0) {
			mtl.mainTexture = textures[0];
		}
		if (id == 1) {
			mtl.mainTexture = textures[1];
		}
		if (id == 2) {
			mtl.mainTexture = textures[2];
		}
		
	}

	public void SetMaterialColor(Color c) {
		mtl.color = c;
	}

}
