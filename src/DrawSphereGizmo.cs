/*
 * Draws an editor-only wire sphere with radius SphereSize around this object.
 */
using UnityEngine;

public class DrawSphereGizmo : MonoBehaviour {
	[SerializeField]
	[Range(1.0f, 20.0f)]
	public float SphereSize;
	public Color color;

	void OnDrawGizmos()
	{

		Gizmos.color = color;
		
		Gizmos.DrawWireSphere(transform.position, SphereSize);
	}

}
