/*
 * After each frame's updates, scans the legacy emitter's particles. Any particle whose energy
 * exceeds maxEnergy spawns a splash object at its position, parented here and destroyed after 0.5
 * seconds.
 */
using UnityEngine;

public class SplashScript_Legacy : MonoBehaviour
{
	public Transform splash;  // 当たり判定があると思われる位置に飛ばすオブジェクトを指定
	

	void Start()
	{
	}	

	void LateUpdate()
	{
		Particle[] particles = particleEmitter.particles;
		for (int i = 0; i < particleEmitter.particleCount; i++) {
			if (particles[i].energy > particleEmitter.maxEnergy) {
				GameObject obj = (GameObject)Instantiate(splash.gameObject, particles[i].position, Quaternion.identity);
				obj.transform.parent = transform;
				// Zeroing the energy ends the particle; the array is written back after the loop
				// so the change takes effect.
				particles[i].energy = 0;
				Destroy(obj, 0.5f);			
			}
		}
		particleEmitter.particles = particles;
	}
}
