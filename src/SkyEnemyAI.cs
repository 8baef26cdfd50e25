/*
 * A flying enemy that dives from its spawn height along a half sine wave, then heads for a point
 * near where the player stood at spawn. Awake records the start height and picks the target.
 * Update drives the dive until the enemy has dropped DownDistance, then sets move2playerflag and
 * flies straight. Hits arrive through OnTriggerEnter or Damage messages. Damage either pushes the
 * enemy back or, at zero HP, calls Dead, sends the score and plays a sound; after that Update only
 * calls Flyaway.
 */
using UnityEngine;

public class SkyEnemyAI : MonoBehaviour {

	Transform mytransform;
	GameObject target;
	bool move2playerflag;

	float DefaultY;
	float sinY;

	CharacterStatus status;
	Vector3 flyawaypoint;

	Animator myAnimator;

	private AttackInfo atkInfo;

	private Vector3 targetPoint;

	public float Speed;
	public float FlyawaySpeed;
	
	[SerializeField, Range(0, 5)] public float RandomSpeedRange;
	[SerializeField, Range(1,20)] public float DownDistance;
	
	public GameObject itemobj;
	private float EnemyOdds = 1f;
	public float hitbackDistance;

	void Awake () {
		mytransform = transform;
		
		DefaultY = mytransform.position.y;
		
		target = GameObject.FindWithTag("Player");


		Speed += Random.Range(0,RandomSpeedRange);
		
		status = GetComponent<CharacterStatus>();

		myAnimator = GetComponentInChildren<Animator>();

		atkInfo = new AttackInfo();

		// The target point is captured once, plus up to 2 units of random x, so later player
		// movement is not followed.
		targetPoint = target.transform.position;

		targetPoint.x += Random.Range(-2.0f, 2.0f);

		mytransform.LookAt(target.transform.position);
	}

	void Start () {
	
	}

	void Update () {
		if (status.died) {
			Flyaway();
		}
		else {

			if (  mytransform.position.y > DefaultY - DownDistance && !move2playerflag) {
				// sinY is an angle in degrees, capped at 180, that grows by 10*Speed per second.
				if (sinY < 180) {
					sinY += Time.deltaTime * Speed * 10;
				}
				else {
					sinY = 180;
				}
				Vector3 p = mytransform.position;
				// 0.017453292 converts degrees to radians. At 90 degrees the height reaches
				// DefaultY - (DownDistance+0.1): with DefaultY 10 and DownDistance 5 that is 4.9,
				// just under the 5 threshold, so the dive ends on the next frame.
				p.y = DefaultY+(DownDistance+0.1f) * Mathf.Sin(-0.017453292f*sinY);

				mytransform.position = p;
				mytransform.LookAt(targetPoint);
			}
			else {
				// Nothing clears this flag, so the enemy stays in straight flight from here on.
				move2playerflag = true;
			}
			
			if (move2playerflag) {
				mytransform.LookAt(targetPoint);
				mytransform.Translate(Vector3.forward * Time.deltaTime * Speed);
			}

		}
		
	}
	

	void OnTriggerEnter(Collider collider) {

		if (collider.gameObject.name.Equals("OB")) {
			Remove();
		}
		if (collider.gameObject.name.Equals("Player")) {
			int dp = status.AtkPower;
			atkInfo.DamagePoint = dp;
			atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage", atkInfo);
			Remove();
		}
		if (collider.gameObject.name.IndexOf("PlayerBullet") >= 0) {
			// The bullet is sent this enemy's HP as damage. The same AttackInfo then carries the
			// bullet's AtkPower into Damage, which handles death and scoring.
			int dp = status.HP;
			atkInfo.DamagePoint = dp;
			atkInfo.DamagePosition = collider.gameObject.transform.position;

			CharacterStatus targetStatus = collider.gameObject.GetComponent<CharacterStatus>();

			collider.gameObject.SendMessage("Damage", atkInfo);
			
			atkInfo.DamagePoint = targetStatus.AtkPower;
			atkInfo.DamagePosition = mytransform.position;
			Damage(atkInfo);


		}
		// Once dead, the body deals a fixed 10 damage to any object whose name contains "Enemy".
		if (collider.gameObject.name.IndexOf("Enemy") >= 0 && status.died) {
			int dp = 10;
			atkInfo.DamagePoint = dp;
			atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage", atkInfo);
		}
	}
	
	public void setEnemyLevel(EnemyLevel et) {
		int round = AppManager.GameRound;

		if (et == EnemyLevel.LOW) {
			// With EnemyOdds at 1, HP becomes HP*(1+round): 100 HP in round 2 becomes 300. Attack
			// and score grow by AtkPowerUp and ScoreUp each round.
			status.HP += (int)(status.HP   * EnemyOdds * round);
			status.AtkPower += (int)(status.AtkPowerUp * EnemyOdds * round);
			status.ScorePoint  += (int)(status.ScoreUp * EnemyOdds * round );
			
			Color c = new Color(1.0f, 0.79215688f, 0.52941179f);
			BroadcastMessage("SetMaterialColor", c);
			
		}
		if (et == EnemyLevel.MIDDLE) {
			status.HP += (int)(status.HP * EnemyOdds * round);
			status.AtkPower += (int)(status.AtkPowerUp * EnemyOdds * round);
			status.ScorePoint  += (int)(status.ScoreUp * EnemyOdds * round);
			
			Color c = new Color(0.91372549f, 0.52941179f, 1.0f);
			BroadcastMessage("SetMaterialColor", c);
			
		}
		if (et == EnemyLevel.HIGH) {
			status.HP += (int)(status.HP * EnemyOdds * round);
			status.AtkPower += (int)(status.AtkPowerUp * EnemyOdds * round);
			status.ScorePoint  += (int)(status.ScoreUp * EnemyOdds * round);
			
			Color c = new Color(0.62352943f, 0.62352943f, 0.62352943f);
			BroadcastMessage("SetMaterialColor", Color.cyan);
			
		}
	}


	private void sendScorePoint() {
		GameObject controller = GameObject.FindWithTag("GameController");
		controller.SendMessage("SetScore", status.ScorePoint);
		
	}

	
	private void Flyaway() {
		Vector3 pos = mytransform.position;
		pos += flyawaypoint * Time.deltaTime * FlyawaySpeed;
		mytransform.position = pos;
		
		
		// The parity of the truncated z picks the spin direction, 500 degrees per second on x and
		// z.
		if ((int)flyawaypoint.z % 2 == 0) {
			mytransform.Rotate(1000 * Time.deltaTime * 0.5f,0,1000 * Time.deltaTime * 0.5f);
		} else {
			mytransform.Rotate(-1000 * Time.deltaTime * 0.5f,0,-1000 * Time.deltaTime * 0.5f);
		}
	}
	
	
	private void Dead() {

		Vector3 fp = mytransform.position;
		// The fly-away vector is the death position moved 15 along z and 1 up, jittered by up to 2
		// units.
		fp.z += 15;
		fp.y += 1;
		fp += Random.insideUnitSphere*2;
		
		flyawaypoint = fp;
		status.died = true;
		
		// The child Animator receives deathflag to switch to its death animation.
		myAnimator.SetBool("deathflag",true);
		
	}
	
	public void Damage(AttackInfo ai) {
		
		status.HP -= ai.DamagePoint;
		
		// The !died check makes the score and the death sound happen only once.
		if (status.HP <= 0 && !status.died) {
			Dead();
			//スコアを計算してポイントを加算する。				
			sendScorePoint();
			
			status.died = true;
			SoundManager.Instance.PlaySE((int)SoundManager.SEID.BATDEATH);
		}
		else {
			Vector3 p = mytransform.position;
			// A hit that is not fatal pushes the enemy hitbackDistance along world z.
			p.z += hitbackDistance;
			mytransform.position = p;

			SoundManager.Instance.PlaySE((int)SoundManager.SEID.ENEMYHIT);

		}

	}
	
	private void Remove() {
		Destroy(gameObject);
		Destroy(this);
	}

}
