/*
 * Drives a day-night sky sphere from an hour value in time, which can advance every frame. That
 * hour places the sun light and an optional moon object on circles around this object. It also
 * blends the sky shader colors by time of day and cloud cover, and WeatherUpdate fades rain or
 * snow emitters in and out for the chosen weather. Start rotates the mesh and creates the particle
 * objects that WeatherUpdate uses. Cloudy_num is shared: WeatherUpdate ramps it, and setMtlColor
 * and moveSun read it to gray the sky and dim the light.
 */
using UnityEngine;
using System;

public enum Weather {
	Sunny,
	Cloudy,
	Rainy,
	Snowly
}


public class SkyMapScript : MonoBehaviour {
	
	private Transform mytransform;
	
	public Weather weather;
	
	[Range(0,1)]
	public float	Weather_Change_Speed;
	public bool		Time_elapsed_Auto;
	public float	Day_Length;
	[Range(0,1)]
	public float	Cloudy_num;
	
	public Light	sunLight;

	[Range (0,24)]
	public float	time;

	[Range (5,7)]
	public float	SunriseTime;

	[Range (17,19)]
	public float	SunsetTime;

	public float	SunDistance;
	
	public GameObject Moon;
	public float MoonDistance;
	
	
	private float sunAngle;
	private float moonAngle;

	private Material mtl;

	public GameObject	rain_particle;
	public GameObject	snow_particle;

	private GameObject	rain;
	private GameObject	snow;

	/// <summary>
	/// One counter shared by rain and snow: it rises while precipitation builds and falls below
	/// zero while it fades, and it is copied straight into the emitter's min and max emission.
	/// </summary>
	private float emission;

	void Start () {
		mytransform = transform;
		mtl = gameObject.renderer.material;
		
		//rotate Mesh 
		Vector3[] vertices = GetComponent<MeshFilter>().mesh.vertices;
		Vector3 pivot = new Vector3(0 ,0 ,0);     
		Quaternion rotation = new Quaternion();
		// Each vertex turns 23.7 degrees about the local X axis through the origin, changing the
		// mesh data once rather than the transform.
		rotation.eulerAngles = new Vector3(23.7f ,0  ,0);
		for (int i=0 ; i<vertices.Length ; i++) {
			vertices[i] = rotation * ( vertices[i] - pivot) + pivot;
		}
		GetComponent<MeshFilter>().mesh.vertices = vertices;

		//setup Weather Particle System
		rain = (GameObject)Instantiate(rain_particle);
		snow = (GameObject)Instantiate(snow_particle);
		rain.transform.parent = mytransform;
		snow.transform.parent = mytransform;
		// Emitters start silent and inactive; WeatherUpdate activates them and raises emission
		// from 0.
		rain.particleEmitter.maxEmission = 0;
		rain.particleEmitter.minEmission = 0;
		snow.particleEmitter.maxEmission = 0;
		snow.particleEmitter.minEmission = 0;
		rain.SetActive(false);
		snow.SetActive(false);

		//set the moon
		moveMoon();
		moveSun();
		
	}
	
	

	void Update () {
		if (Time_elapsed_Auto) {
			TimeUpdate();
				
				
		}
		

		//Update Moon and Sun
		moveMoon();
		moveSun();
		
		//Update to color the sky
		setMtlColor(Cloudy_num);
		
		//Update Weather System
		WeatherUpdate();
			
		
	}

	void WeatherUpdate() {

		//検索性を上げるため、わざと冗長なコードに
		if (weather == Weather.Sunny) {
			if (Cloudy_num > 0) {
				// The test comes before the step, so Cloudy_num can end slightly below 0 or above
				// 1.
				Cloudy_num -= Time.deltaTime * 0.3f * Weather_Change_Speed;
			}
			if(rain.activeSelf){
				// From the 200 rain cap at 48 per second, emission passes -100 after about 6.25 s
				// and rain is switched off.
				emission -= Time.deltaTime * 48f;
				rain.particleEmitter.maxEmission = emission;
				rain.particleEmitter.minEmission = emission;
				if(emission < -100) {
					rain.particleEmitter.maxEmission = 0;
					rain.particleEmitter.minEmission = 0;
			
					rain.SetActive(false);
				}
			}
			if(snow.activeSelf){
				// From the 100 snow cap at 24 per second, emission passes -200 after about 12.5 s.
				emission -= Time.deltaTime * 24f;
				snow.particleEmitter.maxEmission = emission;
				snow.particleEmitter.minEmission = emission;
				if(emission < -200) {
					snow.particleEmitter.maxEmission = 0;
					snow.particleEmitter.minEmission = 0;
				
					snow.SetActive(false);
				}
			}
				
		}
		if (weather == Weather.Cloudy) {
			if(Cloudy_num < 1){
				Cloudy_num += Time.deltaTime * 0.3f * Weather_Change_Speed;
				// Emission is reset to 0 each frame while Cloudy_num is below 1, so a rain or snow
				// fade only progresses once the clouds are full.
				emission = 0;
			}
			if(rain.activeSelf){
				emission -= Time.deltaTime * 48f;
				rain.particleEmitter.maxEmission = emission;
				rain.particleEmitter.minEmission = emission;
				if(emission < -100) {
					rain.particleEmitter.maxEmission = 0;
					rain.particleEmitter.minEmission = 0;
					
					rain.SetActive(false);
				}
			}
			if(snow.activeSelf){
				emission -= Time.deltaTime * 12f;
				snow.particleEmitter.maxEmission = emission;
				snow.particleEmitter.minEmission = emission;
				if(emission < -100) {
					snow.particleEmitter.maxEmission = 0;
					snow.particleEmitter.minEmission = 0;
				
					snow.SetActive(false);
				}
			}
		}
		if (weather == Weather.Rainy) {
			if(Cloudy_num < 1){
				Cloudy_num += Time.deltaTime * 0.3f * Weather_Change_Speed;				
			}

			// Reactivation restarts emission at 0, so rain always builds from nothing.
			if(!rain.activeSelf) {
				emission = 0;
				rain.SetActive(true);
			}
			// At 6 per second the rain reaches its 200 cap in about 33 s. The counter stops there,
			// so a fade-out starts from the cap.
			if(emission < 200f) {
				emission += Time.deltaTime * 6f;
				rain.particleEmitter.maxEmission = emission;
				rain.particleEmitter.minEmission = emission;
			}
			// Going from snow to rain cuts the snow off at once instead of fading it.
			if(snow.activeSelf) {
				snow.particleEmitter.maxEmission = 0;
				snow.particleEmitter.minEmission = 0;
				
				snow.SetActive(false);
			}
			
		}
		
		if (weather == Weather.Snowly) {
			if(Cloudy_num < 1){
				Cloudy_num += Time.deltaTime * 0.3f * Weather_Change_Speed;
			}

			

			if(rain.activeSelf) {
				rain.particleEmitter.maxEmission = 0;
				rain.particleEmitter.minEmission = 0;
				
				rain.SetActive(false);
			}

			if(!snow.activeSelf) {
				snow.SetActive(true);
				emission = 0;
			}
			// Snow caps at 100; at 6 per second that takes about 17 s.
			if (emission < 100f){
				emission += Time.deltaTime * 6f;
				snow.particleEmitter.maxEmission = emission;
				snow.particleEmitter.minEmission = emission;
			}
		}
		
	}




	//Updating SkySphere Time
	void TimeUpdate() {
		// Advances 1/(2.5 × Day_Length) hours per second; with Day_Length 1, a 24-hour cycle takes
		// 60 s.
		time += 1f* Time.deltaTime /2.5f / Day_Length;
		if (time > 24f ) {
			time = 0;
		}
	}
	
	

 
	// color the sky
	//input float w as cloud number
	void setMtlColor(float w) {
		bool eve;
	
		// Night is any hour after SunsetTime or before SunriseTime, a range that wraps past
		// midnight.
		if(time > SunsetTime || time < SunriseTime) {
			eve = true;
		} else {
			eve = false;
		}

		Vector4 bc = Vector4.zero;
		Vector4 tc = Vector4.zero;		
		if(eve) {
			bc = new Vector4(0f, 0f, 0f, 0f);
			Vector4 v1 = Vector4.zero;
			Vector4 v2 = new Vector4(0.52156866f , 0.27058825f , 0.035294119f , 0.5f);
			bc = getBlendColor(ref v1,ref v2);

			tc = new Vector4(0.20784314f , 0.2509804f , 0.76862746f , 0f);
		}
		if (!eve) {
			//デフォルト状態の色
			Vector4 v1 = new Vector4(.30588236f , .52156866f , .968627450f , 1f);
			Vector4 v2 = new Vector4(0.52156866f , 0.27058825f , 0.035294119f , 0.5f);						
			bc = getBlendColor(ref v1,ref v2);

			tc = new Vector4(.207843140f , .25098040f , .768627450f , 1f);
		}
		
		
		Vector4 tr = Vector4.zero;
		Vector4 fc = Vector4.zero;	
		if(eve) {
			fc = new Vector4(0f, 0f, 0f, 0f);
			Vector4 v1 = new Vector4(0.19607843f,0.19607843f,0.19607843f,1f);
			Vector4 v2 = new Vector4(0.39215687f,0.39215687f,0.39215687f,1f);
			fc = getBlendColor(ref v1,ref v2);

			tr = new Vector4(0.078431375f , 0.078431375f , 0.078431375f , 1f);
		}
		if (!eve) {
			Vector4 v1 = new Vector4(0.78431374f , 0.78431374f , 0.78431374f , 1f);
			Vector4 v2 = new Vector4(0.39215687f , 0.39215687f , 0.39215687f , 1f);
			fc = getBlendColor(ref v1,ref v2);

			tr = new Vector4(0.078431375f , 0.078431375f , 0.078431375f , 1f);			
		}
		
		// Cloud weight w mixes each color toward the overcast gray: 0 keeps the clear color, 1
		// gives tr and fc, 0.5 averages them.
		bc = w * tr + (1-w) * bc;

		tc = w * fc + (1-w) * tc;
		
		mtl.SetColor("_Color", bc);
		mtl.SetColor("_Color2", tc);
		mtl.SetFloat("cloud_tiling", w);
	}


	//変数色をゲット
	private Vector4 getBlendColor(ref Vector4 c1, ref Vector4 c2) {
		Vector4 c3 = Vector4.zero;
		c3 = c1;
		// Within an hour of either event, t rises linearly to 1 at the event. With SunriseTime 6
		// and time 5.5, t is 0.5 and c3 lies halfway between c1 and c2. Outside both windows c1
		// comes back unchanged.
		if (time > SunriseTime-1 && time < SunriseTime+1) {
			float t = 1 - Mathf.Abs(time - SunriseTime);
			c3 = c2 * t + c1 * (1-t);
		} 
		if (time > SunsetTime-1 && time < SunsetTime+1) {
			float t = 1 - Mathf.Abs(time - SunsetTime);
			c3 = c2 * t + c1 * (1-t);
			
		} 
		return c3;
	}
	
	
	
	
	
	void moveMoon() {
		
		if(Moon == null) {
			return;
		} else {
			Debug.Log("test");
		}

		
		// At hour 0 the angle is 180, so the cosine is -1 and Y sits at -MoonDistance; at hour 12
		// Y reaches +MoonDistance.
		moonAngle = 15 * time + 180;
		float r = MoonDistance;
		float x=r* Mathf.Sin(moonAngle*Mathf.Deg2Rad);
		float y=r* Mathf.Cos(moonAngle*Mathf.Deg2Rad); 
		float z = MoonDistance* Mathf.Cos(moonAngle*Mathf.Deg2Rad);
		
		Moon.transform.position = new Vector3(mytransform.position.x + x, mytransform.position.y + y, mytransform.position.z + z);
		Moon.transform.LookAt(mytransform);
		
		
		
		
	}
	
	void moveSun(){
		// Same angle as the moon, but X and Z are negated when placing the light.
		sunAngle = 15 * time + 180;
		float r = SunDistance;
		float x= r * Mathf.Sin(sunAngle*Mathf.Deg2Rad);
		float y= r * Mathf.Cos(sunAngle*Mathf.Deg2Rad); 
		float z = SunDistance * Mathf.Cos(sunAngle*Mathf.Deg2Rad);
		// r_y is the angle's cosine, the height as a fraction of SunDistance, from -1 at hour 0 to
		// 1 at hour 12.
		float r_y = 1 * y/r;

		

		if (r_y < -0.2 ) {
			sunLight.transform.position = new Vector3(mytransform.position.x - x, mytransform.position.y + y, mytransform.position.z - z);
			sunLight.transform.LookAt(mytransform);
			if(sunLight.enabled) {
				sunLight.enabled = false;
			}
		} else {
			sunLight.transform.position = new Vector3(mytransform.position.x - x, mytransform.position.y + y, mytransform.position.z - z);
			sunLight.transform.LookAt(mytransform);
			// Intensity is height plus 0.1, capped at 1, then lowered by up to 0.4 at full cloud;
			// at noon with Cloudy_num 0.5 it is 1 - 0.2 = 0.8.
			r_y = r_y + 0.1f;
			if (r_y > 1) {
				r_y = 1;
			}

			//投影部分を薄く
			if (r_y > r_y - Cloudy_num * 0.4f) {
				r_y = r_y - Cloudy_num * 0.4f; 
			}


			sunLight.intensity = r_y;
			if(!sunLight.enabled){
				sunLight.enabled = true;
			}
		}

	}
}
