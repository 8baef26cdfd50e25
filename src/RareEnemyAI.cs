/*
 * A rare enemy that crosses the screen sideways, hurts the player on contact and, once dead,
 * tumbles away while hurting other enemies it touches. Awake picks a target 150 units past the
 * spawn point, away from the side it entered on. Update steers toward that target until
 * CharacterStatus.died is set, then calls Flyaway every frame. Death comes through Dead, from
 * bullet hits in OnTriggerEnter or from Damage messages. setEnemyLevel reads status, so it must
 * run after Awake.
 */
using UnityEngine;

public class RareEnemyAI : MonoBehaviour {

	Transform mytransform;
	Vector3 targetPosition;
	CharacterStatus status;
	Vector3 flyawaypoint;
	
	Animator myAnimator;
	bool move2rightflag;
	GameObject target;
	ItemType itemType;

	private AttackInfo atkInfo;

	private EnemyLevel enemyLevel;
	
	public float Speed;
	public float FlyawaySpeed;
	
	[SerializeField, Range(0, 5)] public float RandomSpeedRange;
	[SerializeField, Range(1,20)] public float DownDistance;


	void Awake () {
		mytransform = transform;
		
		//自分の側面位置で左右どちらから出てきたかどうか判定
		if (mytransform.position.x < 0) {
			move2rightflag = true;
		}
		else {
			move2rightflag = false;
		}
		
		//出てきた方向に過ぎ去る位置を移動目標地点にする。
		if (move2rightflag) {
			Vector3 v = new Vector3(-150,0.0f,0);
			// Subtracting (-150,0,0) adds 150 to x: a spawn at x = -20 gives a target at x = 130.
			targetPosition = mytransform.position - v;
		}
		if (!move2rightflag) {
			Vector3 v = new Vector3(150,0.0f,0);
			targetPosition = mytransform.position - v;
		}

		
		target = GameObject.FindWithTag("Player");

		// Each instance gets its own speed, raised by a value in [0, RandomSpeedRange].
		Speed += Random.Range(0,RandomSpeedRange);
		
		status = GetComponent<CharacterStatus>();

		atkInfo = new AttackInfo();
	}

	void Start () {
	
	}

	void Update () {
		if (status.died) {
			Flyaway();
		}
		else {
			// LookAt keeps the enemy facing the fixed target, so moving along local forward goes
			// straight toward it.
			mytransform.LookAt(targetPosition);
			mytransform.Translate(Vector3.forward * Time.deltaTime * Speed);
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
			// The bullet receives this enemy's current HP as damage, before that HP is cut by the
			// bullet's own AtkPower.
			int dp = status.HP;
			atkInfo.DamagePoint = dp;
			atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage", atkInfo);

			CharacterStatus targetStatus = collider.gameObject.GetComponent<CharacterStatus>();
			status.HP -= targetStatus.AtkPower;

			// The !died check keeps the score from being sent a second time by a hit during the
			// fly-away.
			if(status.HP <= 0 && !status.died ){
				Dead();
				//スコアを計算してポイントを加算する。				
				sendScorePoint();

			}

		}
		// Once dead, the tumbling body deals a fixed 10 damage to any object whose name contains
		// "Enemy".
		if (collider.gameObject.name.IndexOf("Enemy") >= 0 && status.died) {
			int dp = 10;
			atkInfo.DamagePoint = dp;
			atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage", atkInfo);
		}
	}
	

	private void sendScorePoint() {
		GameObject controller = GameObject.FindWithTag("GameController");
		controller.SendMessage("SetScore", status.ScorePoint);

	}


	private void Flyaway() {
		Vector3 pos = mytransform.position;
		// flyawaypoint is an absolute position used here as a direction, so each frame moves by
		// that vector scaled by deltaTime and FlyawaySpeed.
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

		// The fly-away vector is the death position moved 10 along z and 1 up, then jittered by up
		// to 2 units in any direction.
		Vector3 fp = mytransform.position;
		fp.z += 10;
		fp.y += 1;
		fp += Random.insideUnitSphere*2;
		
		flyawaypoint = fp;
		status.died = true;

	}

	
	public void setEnemyLevel(EnemyLevel et) {
		enemyLevel = et;
		int round = AppManager.GameRound;
		// HP grows 5% per round: 200 HP in round 3 becomes 200 + (int)(200*0.15) = 230.
		status.HP += (int)(status.HP * 0.05f * round);
		if (enemyLevel == EnemyLevel.LOW) {
			Color c = new Color(1.0f, 0.49411765f, 0.49411765f);
			SetCharactorColor(c);
			// The score is assigned, not added: LOW in round 2 gives 10000 + 10000 = 20000.
			status.ScorePoint  = 10000 + 5000 * round ;
		}
		if (enemyLevel == EnemyLevel.MIDDLE) {
			Color c = new Color(0.60784316f, 1.0f, 0.60784316f);
			SetCharactorColor(c);
			status.ScorePoint  = 15000 + 5000 * round ;
		}
		if (enemyLevel == EnemyLevel.HIGH) {
			Color c = new Color(1.0f, 0.80784315f, 0.0f);
			SetCharactorColor(Color.yellow);
			status.ScorePoint  = 30000 + 10000 * round ;
		}
		 
	}
	
	public void SetCharactorColor(Color c) {
		// BroadcastMessage reaches SetMaterialColor on this object and on every child, such as the
		// SetMatrialColor or SetTexture components.
		BroadcastMessage("SetMaterialColor",c);
	}
	
	
	public void Damage(AttackInfo ai) {
		
		// Unlike the bullet branch, this path reaches Dead without calling sendScorePoint.
		status.HP -= ai.DamagePoint;
		
		if (status.HP <= 0) {
			Dead();
			
			status.died = true;
		}
		
	}

	private void Remove() {
		Destroy(gameObject);
		Destroy(this);
	}
}
