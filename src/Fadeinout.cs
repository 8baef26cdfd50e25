/*
 * Covers the screen with a black overlay that fades away after the scene starts. After LoadScene
 * is called, the overlay darkens again and then the named scene loads.
 */
using UnityEngine;

public class Fadeinout : MonoBehaviour
{
	private Texture2D blackTexture;
	private string	scenename;
	public Texture2D texture;
	private bool 	isLoad = false;
	private float 	fadeAlpha = 1f;
	private bool 	isFading = true;
	public float 	speed = 0.2f;

	void Awake()
	{
	}


	public void OnGUI()
	{
		if (!isFading)
			return;
		GUI.color = new Color(0, 0, 0, fadeAlpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);

		// While a load is pending, both of these run on every OnGUI call, so alpha rises by a net
		// 0.2 × speed each call.
		fadein();
		fadeout();
	}

	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	private void fadein()
	{
		if(fadeAlpha > 0)
		{
			isFading = true;
			fadeAlpha -= 0.3f * speed;
		}
		else
		{
			isFading = false;
		}
	}

	private void fadeout()
	{
		if(isLoad)
		{
			isFading = true;
			fadeAlpha += 0.5f * speed;
			
			if(fadeAlpha > 1)
			{
				Application.LoadLevel(scenename);
			}
		}
	}

	public void LoadScene(string name)
	{
		scenename = name;
		isLoad = true;
		isFading = true;
	}

}
