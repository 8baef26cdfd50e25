/*
 * Caches this object's skinned-mesh material so that broadcast SetMaterialColor messages can tint
 * it.
 */
using UnityEngine;

public class SetMatrialColor : MonoBehaviour {

	Material  mtl;

	void Awake() {
		mtl = GetComponent<SkinnedMeshRenderer>().material;
	}

	public void SetMaterialColor(Color c) {
		mtl.color = c;
	}
}
