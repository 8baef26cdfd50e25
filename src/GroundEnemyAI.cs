/*
 * Drives one ground enemy. It rises slowly until it passes GrowDistance, then moves onto the nav
 * mesh and walks toward where the player stood at that moment. Only after this growth step can it
 * be hurt by player bullets or, for a boss, start attacks; a boss attack queues bullets in
 * bulletList that a later EnemyAttack1 call fires all at once. Contact with the player or the OB
 * object removes it. When HP reaches zero, Dead sets a fly-away vector that Update applies every
 * frame while the body spins. setEnemyLevel scales the CharacterStatus values and tints the model
 * by type and level.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EnemyType {
	NORMAL,
	CYCLOP,
	MINIGOLEM,
	BOSS
}

/// <summary>
/// setEnemyLevel adds the base HP once more for MIDDLE and twice more for HIGH, on top of the
/// per-round bonus.
/// </summary>
public enum EnemyLevel {
	LOW,
	MIDDLE,
	HIGH
}

// AI
public class GroundEnemyAI : MonoBehaviour{

	private Transform mytransform;
	private GameObject player;
	private NavMeshAgent agent;
	
	private CharacterStatus status;
	private Vector3 flyawaypoint;
	private Animator myAnimator;
	private AttackInfo atkInfo;
	private float StartY;

	/// <summary>
	/// Set the first time the enemy rises above GrowDistance; it stops the rising motion and gates
	/// bullet damage and boss attacks.
	/// </summary>
	private bool EnemyGrowflag;
	private EnemyLevel enemyLevel;
	/// <summary>
	/// True between AttackStart and AttackEnd; while set, no new boss attack is triggered and hits
	/// cause no knockback.
	/// </summary>
	private bool Attackflag;
	
	/// <summary>
	/// Bullets spawned by EnemyAttack2 wait here unfired until EnemyAttack1 shoots them and clears
	/// the list.
	/// </summary>
	private List<GameObject> bulletList;
	/// <summary>
	/// Multiplier on the per-round growth applied in setEnemyLevel.
	/// </summary>
	private float EnemyOdds = 1.5f;

	public EnemyType enemyType;
	public float hitbackDistance;
	public float Speed;
	public float FlyawaySpeed;
	[Range(0f, 5f)][SerializeField]
	public float RandomSpeedRange;
	public float GrowDistance;
	public GameObject Bullet;

	private void Awake(){
		
		mytransform = this.transform;
		var postion = mytransform.position;


        if (status == null)
        {
			status = GetComponent<CharacterStatus>();
		}
		myAnimator = GetComponentInChildren<Animator>();
		atkInfo = new AttackInfo();
		StartY = mytransform.position.y;
		player = GameObject.FindWithTag("Player");
	}

	private void Start(){
		bulletList = new List<GameObject>();

	}

	private void Update(){

		EnemyAttackFlag();

		EnemyGrow();

		if (status.died) {
			Flyaway();
		}

	}
	/// <summary>
	/// Spawns one bullet within 4 units of the enemy, pulled 5 units toward -z, aimed at a point up
	/// to 3 units from the player, and queues it without shooting it.
	/// </summary>
	private void makeBulelt()
	{
		var start = mytransform.position + Random.insideUnitSphere * 4;
		start.z = mytransform.position.z-5;
		var target = (player.transform.position+Random.insideUnitSphere*3);
 
		// Keeps the aim point at least 0.5 high so bullets are not aimed below that height.
		var minY = 0.5f;
		if (target.y < minY) {
			target.y = minY;
		}

		// 回転方向を移動先(target)に変更する
		var obj = (GameObject)Instantiate(Bullet,start,Quaternion.LookRotation(target));
		// Random.Range with int arguments excludes the maximum, so the speed is 2, 3, 4 or 5.
		obj.SendMessage("SetSpeed", Random.Range(2,6));
		obj.transform.LookAt(target);
		bulletList.Add(obj);
	}

	private void EnemyAttackFlag()
    {
		// Random.valueで生成される0 < x < 1の確率で攻撃
		// 頻度が多いと、とても強く感じる。
		if (enemyType == EnemyType.BOSS && EnemyGrowflag && Random.value < 0.005 && !Attackflag)
        {

			myAnimator.SetTrigger("attackTrigger1");
		}

	}
	/// <summary>
	/// Both attack hooks use agent directly, so they need the agent that EnemyGrow adds to exist
	/// already.
	/// </summary>
	public void AttackStart()
    {
		Attackflag = true;
		agent.speed = 0;
	}
	public void AttackEnd()
    {
		Attackflag = false;
		// Restores the walk speed from Speed, which also picks up any increase setEnemyLevel made
		// after the agent was set up.
		agent.speed = Speed;
	}

	public void EnemyAttack1()
    {
        // Queued bullets may have been destroyed since they were spawned, so each is null-checked;
        // clearing the list keeps the same bullets from being shot twice.
        if (bulletList.Count > 0) {
			foreach (var item in bulletList)
            {
                if (item != null) {
					item.SendMessage("Shoot");
				}
			}
			bulletList.Clear();
		}
	}
	private void EnemyAttack2()
    {
		if (enemyType == EnemyType.BOSS) {
			SoundManager.Instance.PlaySE(16);	
		}	
		
		// Each call queues three bullets; they stay idle until EnemyAttack1 runs.
		for (int i=0;i<3;i++){
			makeBulelt();
		}
		

	}

	/// <summary>
	/// Moves the enemy onto the nearest mesh point within 500 units (area mask 1) before adding the
	/// agent. If none is found, no agent is added here, the agent reference may stay null and the
	/// rest of the setup is skipped.
	/// </summary>
	private void AddNavmeshagent()
    {
		

		var position = mytransform.position;
		NavMeshHit hit;
        if (NavMesh.SamplePosition(position, out hit, 500, 1))
        {
				mytransform.position = hit.position;
				gameObject.AddComponent<NavMeshAgent>();

        } else
        {
			Debug.Log("Miss...");

		}

		agent = GetComponent<NavMeshAgent>();
		if (agent == null) {
			return;
		}


		//敵機の移動初期化（位置+少しばらつけさせる）
		var target = player.transform.position;

		// The destination is set once from the player's current position. Non-boss enemies get up
		// to 2 units of sideways spread, while the boss has obstacle avoidance turned off.
		if(enemyType != EnemyType.BOSS) {
			target.x += Random.Range(-2f, 2f);
		}
		else
        {
			agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}


		//行き先指定
		agent.SetDestination(target);

		//速度指定
		agent.speed = Speed;

		agent.radius = 0.5f;
		agent.height = 2;
		agent.baseOffset = 1;


		
	}

	private void EnemyGrow(){
		// The agent setup and the start animation run once, on the first frame y exceeds
		// GrowDistance.
		if (mytransform.position.y > GrowDistance&& !EnemyGrowflag) {
			EnemyGrowflag = true;

			AddNavmeshagent();

			myAnimator.SetBool("startflag",true);
    	}
		// Until then the enemy rises at 0.8 units per second; for example, starting at y = -2 it
		// needs 2.5 seconds to pass a GrowDistance of 0.
		if (!EnemyGrowflag) {
			var pos = mytransform.position;
			pos.y += Time.deltaTime*0.8f;
			mytransform.position = pos;
		}
	}
	
	private void sendScorePoint(){
		var gamecontroller = GameObject.FindWithTag("GameController");
		// Sends the ScorePoint value, including any bonus setEnemyLevel added.
		gamecontroller.SendMessage("SetScore", status.ScorePoint);
	}

	private void Flyaway(){
		
		var pos = mytransform.position;
		// flyawaypoint holds a world position rather than a unit direction, so each frame's step
		// is that whole vector scaled by FlyawaySpeed and deltaTime.
		pos += flyawaypoint * Time.deltaTime*FlyawaySpeed;
		mytransform.position = pos;
		// Spin direction comes from the integer part of z: z = 12.7 gives 12 (even, positive
		// spin), while z = -3 gives -1 (negative spin); either way the spin is 500 degrees per
		// second on x and z.
		if ((int)flyawaypoint.z % 2 == 0) {
			mytransform.Rotate(1000*Time.deltaTime*0.5f, 0, 1000*Time.deltaTime*0.5f);
		} else {
			mytransform.Rotate(-1000*Time.deltaTime*0.5f, 0, -1000*Time.deltaTime*0.5f);
		}
	}

	private void Dead() {
        var start = mytransform.position;
        start.z += 10;
		start.y += 3;
		start += Random.insideUnitSphere*2f;

        // Fly-away vector is the current position plus (0, 3, 10) plus up to 2 units of random
        // offset.
        flyawaypoint = start;
		if(agent != null)
        {
			// Disabling stops the agent from driving the transform, so Flyaway's manual moves take
			// effect. The reference stays non-null, so Damage still subtracts HP afterward.
			agent.enabled = false;
		}
		
		status.died = true;
		myAnimator.SetBool("deathflag",true);
	}

	public void setMonsterType(EnemyType mt) {
		this.enemyType = mt;
	}
	public void setEnemyLevel(EnemyLevel et) {

		// Example with HP 10 and round 2: LOW gives 10 + (int)(10·1.5·2) = 40, MIDDLE gives 20 +
		// 30 = 50, and HIGH gives 30 + 30 = 60. Needs Awake to have set status first.
		var boseLvAdd = AppManager.GameRound;

		if(et == EnemyLevel.LOW) {
			status.HP = status.HP+(int)(status.HP *EnemyOdds * boseLvAdd);
			status.AtkPower = status.AtkPower + (int)(status.AtkPowerUp * EnemyOdds * boseLvAdd);
			status.ScorePoint = status.ScorePoint + (int)(status.ScoreUp *EnemyOdds * boseLvAdd);

			// BOSS matches none of the type branches, so it keeps its Speed and colour and gets
			// only the status scaling.
			if (this.enemyType == EnemyType.NORMAL) {
				Speed += Random.Range(0f, 0.5f);
				// light green
				var color = new Color(185f/255f,255f/255f,205f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}
			if (this.enemyType == EnemyType.CYCLOP) {
				
				var color = new Color(255f/255f,124f/255f,124f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}
			if (this.enemyType == EnemyType.MINIGOLEM) {
				Speed += Random.Range(0f, 0.5f);
				var color = new Color(194f/255f,255f/255f,135f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}


		} else if (et == EnemyLevel.MIDDLE) {
			status.HP = status.HP*2+(int)(status.HP * EnemyOdds * boseLvAdd);
			status.AtkPower = status.AtkPower + (int)(status.AtkPowerUp * EnemyOdds * boseLvAdd);
			status.ScorePoint = status.ScorePoint + (int)(status.ScoreUp * EnemyOdds * boseLvAdd);
			if (this.enemyType == EnemyType.NORMAL) {
				Speed += Random.Range(0.5f, 1.5f);
				// blue
				var color = new Color(120f/255f,121f/255f,255f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}
			if (this.enemyType == EnemyType.CYCLOP) {
				Speed += Random.Range(0.1f, 1f);
				
				var color = new Color(255f/255f,167f/255f,56f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}
			if (this.enemyType == EnemyType.MINIGOLEM) {
				Speed += Random.Range(0f, 0.5f);
				var color = new Color(255f/255f,180f/255f,180f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}

		} else if (et == EnemyLevel.HIGH) {
			status.HP = status.HP*3+(int)(status.HP * EnemyOdds * boseLvAdd);
			status.AtkPower = status.AtkPower + (int)(status.AtkPowerUp * EnemyOdds * boseLvAdd);
			status.ScorePoint = status.ScorePoint + (int)(status.ScoreUp * EnemyOdds * boseLvAdd);
			if (this.enemyType == EnemyType.NORMAL) {
				Speed += Random.Range(1.5f,2f);
				var color = new Color(255f/255f,129f/255f,114f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}
			if (this.enemyType == EnemyType.CYCLOP) {
				Speed += Random.Range(0.5f, 1.5f);
				
				var color = new Color(236f/255f,128f/255f,249f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}
			if (this.enemyType == EnemyType.MINIGOLEM) {
				Speed += Random.Range(0f, 0.5f);
				
				var color = new Color(152f/255f,152f/255f,152f/255f);
				BroadcastMessage("SetMaterialColor",color);
			}

		}
	}

	private void OnTriggerEnter(Collider collider){
		// During game over only contact with the player matters, and it removes the enemy without
		// dealing damage.
		if (AppManager.GamePhase == GameScenePhase.GAMEOVER) {
			// ゲームオーバーコンソール時
			if (collider.gameObject.name.Equals("Player")) {
				Remove();
			}
			return;
		}

		// These checks are independent ifs, and Destroy takes effect at the end of the frame, so
		// the later checks still run after Remove.
		if (collider.gameObject.name.Equals("OB")) {
			Remove();
		}

		//ジェリー（プレイヤー）機体と接触
		if (collider.gameObject.name.Equals("Player")) {
			int point = this.status.AtkPower;
			this.atkInfo.DamagePoint = point;
			this.atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage",this.atkInfo);
			Remove();
		}
		
		//プレイヤーの弾に当たった時
		if (collider.gameObject.name.IndexOf("PlayerBullet") >= 0) {


			// The bullet receives the enemy's current HP as its damage.
			int point = this.status.HP;
			this.atkInfo.DamagePoint = point;
			this.atkInfo.DamagePosition = collider.gameObject.transform.position;
			// Before growth, a bullet passes with no damage dealt either way.
			if (!EnemyGrowflag) {
				return;
			}

			// 攻撃を受けたとき、そのprefabに設定してある攻撃力分を与える。
			var attacker = collider.gameObject.GetComponent<CharacterStatus>();
			
			//受けたダメージ分、相手にも攻撃
			collider.gameObject.SendMessage("Damage",this.atkInfo);
			// The same atkInfo instance that was just sent to the bullet is overwritten here and
			// reused for the enemy's own damage, which equals the bullet's AtkPower.
			this.atkInfo.DamagePoint = attacker.AtkPower;
			this.atkInfo.DamagePosition = this.mytransform.position;
			Damage(atkInfo);
		}

		//プレイヤーの乗っ取り処理　パッド解除後、接触からダメージにする
		if (collider.gameObject.name.IndexOf("Enemy") >= 0 && status.died) {
			int point = 10;
			this.atkInfo.DamagePoint = point;
			this.atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage",this.atkInfo);
		}

	}

	public void Damage(AttackInfo ai){

		// Hits do nothing until an agent exists, which means before growth or when no nav mesh
		// point was found.
		if (this.agent == null) {
			return;
		}


		this.status.HP -= ai.DamagePoint;

		//HPが0なら消失
		if (status.HP <= 0 && !status.died) {
			Dead();
			sendScorePoint();
			status.died = true;

			if(enemyType == EnemyType.BOSS)
            {
				SoundManager.Instance.PlaySE(15);
			}
            else
            {
				SoundManager.Instance.PlaySE(5);
			}

		} else {

			//押し戻し
			if (!Attackflag) {
				var pos = mytransform.position;
				// Knockback pushes along +z only while z is under 17; for example, z = 16 with a
				// hitbackDistance of 3 ends at 19, and a further hit leaves it there.
				if (pos.z < 17f) {
					pos.z += hitbackDistance;
				}
				mytransform.position = pos;

				myAnimator.SetTrigger("damageTrigger");
			}

			if (enemyType == EnemyType.BOSS)
			{
				SoundManager.Instance.PlaySE(4);
			}
			else
			{
				SoundManager.Instance.PlaySE(4);
			}
		}
	}

	private void Remove(){
		Destroy(gameObject);
		Destroy(this);
	}
}
