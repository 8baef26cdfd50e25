/*
 * Charges a bullet by growing it until Shoot is called, then flies it forward at Speed. Shoot
 * turns the charge and the owner's attack power into the bullet's AtkPower and HP. Hits arrive
 * through Damage, usually sent by SendMessage from an opposing bullet, and add up in DamagePoint.
 * LateUpdate subtracts that total and removes the bullet once its HP reaches zero.
 */
using UnityEngine;

public enum BulletType {
	PLAYERBULLET,
	ENEMYBULLET
}

public class AttackInfo
{
	public int DamagePoint;
	public Vector3 DamagePosition;
	public bool BomDamage;

	public AttackInfo (int dp, Vector3 dpos)
	{
		DamagePoint = dp;
		DamagePosition = dpos;
		BomDamage = false;
	}

	public AttackInfo (int dp, Vector3 dpos, bool bom)
	{
		DamagePoint = dp;
		DamagePosition = dpos;
		BomDamage = bom;
	}

	public AttackInfo ()
	{
		DamagePoint = 1;
		DamagePosition = Vector3.zero;
	}
}

public class BulletAI : MonoBehaviour 
{
	private Transform mytransform;
	private bool shootflag = false;
	private float scalepoint = 0;
	private GameObject player;
	private CharacterStatus status;
	private CharacterStatus playerStatus;
	private AttackInfo atkInfo;

	public BulletType bulletType;
	public float Speed;
	public float ChargeSpeed;
	public GameObject hitEffetct;
	private int DamagePoint = 0;

	void Awake () 
	{
		mytransform = transform;

		// Picks the owner whose CharacterStatus supplies attack power in Shoot: the Boss for enemy
		// bullets, the Player for player bullets.
		if(bulletType == BulletType.ENEMYBULLET)
		{
			player = GameObject.FindWithTag("Boss");
		}

		if(bulletType == BulletType.PLAYERBULLET)
		{
			player = GameObject.FindWithTag("Player");
		}

		if(player != null)
		{
			playerStatus = player.GetComponent<CharacterStatus>();
		}

		status = GetComponent<CharacterStatus>();
		atkInfo = new AttackInfo();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(shootflag)
		{
			mytransform.Translate(Vector3.forward * Time.deltaTime * Speed);
		}
		else
		{
			if(player == null)
			{
				// With no owner there is no charge phase, so the bullet starts flying at once.
				shootflag = true;
				return;
			}

			scalepoint += Time.deltaTime * ChargeSpeed;

			// Charge is capped at 2, so the scale runs from 0.5 to 2.5 and the particle size from
			// 0.7 to 1.7.
			if(scalepoint > 2.0f)
			{
				scalepoint = 2.0f;
			}

			float setscale = 0.5f + scalepoint;

			mytransform.localScale = new Vector3(setscale, setscale, setscale);

			ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();

			foreach(ParticleSystem ps in pss)
			{
				ps.startSize = 0.7f + scalepoint / 2.0f;
			}
		}



	}

	void LateUpdate()
	{
		// Damage collected from the frame's triggers is applied here in one step, so several hits
		// in one frame count together before the reset.
		status.HP -= DamagePoint;

		if(status.HP <= 0)
		{
			Remove();
		}

		DamagePoint = 0;
	}

	void setScalefromHP()
	{
		if(status.HP > 0)
		{
			// HP 30 gives a scale of 3, and any HP below 5 is held at 0.5.
			float setscale = status.HP / 10.0f;

			if(setscale < 0.5 )
			{
				setscale = 0.5f;
			}

			mytransform.localScale = new Vector3(setscale, setscale, setscale);
		}
	}

	void Remove()
	{
		var hit = (GameObject)Instantiate(hitEffetct, mytransform.position, Quaternion.Euler(Vector3.zero));

		Destroy(this.gameObject);
		Destroy(this);
	}

	public void SetSpeed(float sp)
	{
		Speed = sp;
	}

	public void Shoot()
	{
		shootflag = true;

		int pp = playerStatus.AtkPower;

		if(player != null && playerStatus.AtkPowerUp > 0)
		{
			pp *= 2;
		}

		float point = scalepoint;

		// A charge below 0.5 adds nothing, which leaves a factor of 0.1. Above 1 the charge is
		// multiplied by 1.25, and a full charge of 2 is multiplied by a further 1.4, giving 3.5
		// and a factor of 3.6 before truncation to int.
		if(point < 0.5)
		{
			point = 0;
		}

		if(point > 1)
		{
			point *= 1.25f;

			if(scalepoint > 1.999)
			{
				point *= 1.4f;
			}
		}

		int damagepoint = (int)(( 0.1f + point ) * pp);

		status.AtkPower = damagepoint;
		// HP equals attack power, so the bullet survives only while the damage it takes stays
		// below its own strength.
		status.HP = (int)(( 0.1f + point ) * pp);
	}

	public void Damage(AttackInfo ai)
	{
		DamagePoint 	+= ai.DamagePoint; 
	}

	void OnTriggerEnter(Collider collider)
	{

		if (collider.gameObject.name.Equals("OB"))
		{
			Destroy(this.gameObject);
			Destroy(this);
		}

		if(bulletType == BulletType.ENEMYBULLET)
		{
			if(collider.gameObject.name.LastIndexOf("PlayerBullet") >= 0)
			{
				// The single atkInfo instance is reused, and SendMessage delivers it before the
				// next overwrite.
				atkInfo.DamagePoint = status.AtkPower;
				atkInfo.DamagePosition = mytransform.position;

				collider.gameObject.SendMessage("Damage", atkInfo);
			}
		

			if(collider.gameObject.name.Equals("Player"))
			{
				atkInfo.DamagePoint = status.AtkPower;
				atkInfo.DamagePosition = mytransform.position;

				collider.gameObject.SendMessage("Damage", atkInfo);
			}
		}

		if(bulletType == BulletType.PLAYERBULLET)
		{
			if(collider.gameObject.name.LastIndexOf("BossBullet") >= 0)
			{
				atkInfo.DamagePoint = status.AtkPower;
				atkInfo.DamagePosition = mytransform.position;

				collider.gameObject.SendMessage("Damage", atkInfo);
			}
		}
	}
}
