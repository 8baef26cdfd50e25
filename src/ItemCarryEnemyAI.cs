/*
 * Drives an enemy that crosses the screen sideways carrying an item. Awake picks a point 100 units
 * toward the far side, and Update walks straight at it. SetItemType, which needs Awake to have
 * run, chooses the drop, tints the model and adds a per-round HP bonus. When HP reaches zero,
 * Damage spawns the drop, starts the fly-away spin and reports the score. The ItemType enum and
 * the ItemInfo data carrier are declared here as well.
 */
using UnityEngine;

/// <summary>
/// makeItem switches on these integer values, so the member order matters.
/// </summary>
public enum ItemType {
	LIFERECOVERY,
	POWERGAGEUP,
	SCOREUP,
	ATKUP
}

public class ItemCarryEnemyAI : MonoBehaviour {


	[Range(0f, 5f)][SerializeField]
	public float RandomSpeedRange;
	[Range(1f, 20f)][SerializeField]
	public float DownDistance;
	public float Speed;
	public float FlyawaySpeed;
	public GameObject itemobj;

	private Transform mytransform;
	private Vector3 targetPosition;
	private CharacterStatus status;
	private Vector3 flyawaypoint;
	private Animator myAnimator;
	private bool move2rightflag;
	private GameObject target;
	private ItemType itemType;

	private AttackInfo atkInfo;

	public GameObject LifeRecoveryItem;
	public GameObject GageUpItem;
	public GameObject AtkUpItem;

	private void Awake(){
		mytransform = this.transform;
		// Enemies spawned at x < 0 head toward +x and the others toward -x; for example, x = -30
		// gives a target x of 70, and x = 0 gives -100.
		if (mytransform.position.x < 0) {
			move2rightflag = true;
		} else {
			move2rightflag = false;
		}

		if (move2rightflag) {
			Vector3 point = new Vector3(-100,0,0);
			targetPosition = mytransform.position  - point;
		}

		if (!move2rightflag) {
			Vector3 point = new Vector3(100,0,0);
			targetPosition = mytransform.position  - point;
		}

		target = GameObject.FindWithTag("Player");
		// Adds a random float between 0 and RandomSpeedRange to Speed.
		Speed +=  Random.Range(0,RandomSpeedRange);
		status = GetComponent<CharacterStatus>();
		myAnimator = GetComponentInChildren<Animator>();
		atkInfo = new AttackInfo();
	}
	
	void Start () {
		
	}
	
	void Update () {
		if (status.died) {
			Flyaway();
		}
		else {
			// LookAt keeps the forward axis on the fixed target, so Translate along local forward
			// moves the enemy straight toward it.
			mytransform.LookAt(targetPosition);
			mytransform.Translate(Vector3.forward*Time.deltaTime*Speed);
		}


	}

	private void OnTriggerEnter(Collider collider){
		if (collider.gameObject.name.Equals("OB")) {
			Remove();
		}

		if (collider.gameObject.name.Equals("Player")) {
			int point = this.status.AtkPower;
			this.atkInfo.DamagePoint = point;
			this.atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage",this.atkInfo);
			Remove();
		}
		
		//プレイヤーの弾に当たった時
		if (collider.gameObject.name.IndexOf("PlayerBullet") >= 0) {
			// This enemy takes the bullet's AtkPower first and then sends its own AtkPower back,
			// reusing one atkInfo instance for both.
			var attacker = collider.gameObject.GetComponent<CharacterStatus>();
			//受けたダメージ分、相手にも攻撃

			this.atkInfo.DamagePoint = attacker.AtkPower;
			this.atkInfo.DamagePosition = this.mytransform.position;
			Damage(atkInfo);
			int point = this.status.AtkPower;
			this.atkInfo.DamagePoint = point;
			this.atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage",this.atkInfo);

		}

		//プレイヤーの乗っ取り処理　パッド解除後、接触からダメージにする
		if (collider.gameObject.name.IndexOf("Enemy") >= 0 && status.died) {
			int point = 10;
			this.atkInfo.DamagePoint = point;
			this.atkInfo.DamagePosition = collider.gameObject.transform.position;
			collider.gameObject.SendMessage("Damage",this.atkInfo);
		}
	}

	private void setMtlColor(ItemType it){
		
		if (itemType == ItemType.LIFERECOVERY) {
			// Multiplying a Color by a float scales alpha too, so each tint is 0.6 in its colour
			// channel and in alpha.
			BroadcastMessage("SetMaterialColor",Color.green * 0.6f);

		}
		if (itemType == ItemType.POWERGAGEUP) {
			BroadcastMessage("SetMaterialColor",Color.blue * 0.6f);

		}
		if (itemType == ItemType.SCOREUP) {
			BroadcastMessage("SetMaterialColor",Color.yellow * 0.6f);

		}
		if (itemType == ItemType.ATKUP) {
			BroadcastMessage("SetMaterialColor",Color.red * 0.6f);

		}
		
	}

	private void sendScorePoint(){
		var gamecontroller = GameObject.FindWithTag("GameController");
		gamecontroller.SendMessage("SetScore", status.ScorePoint);
	}

	private void makeItem(){
		// Values 2 and 3 both spawn the AtkUpItem prefab with an ATKUP info of 30 attack. Each
		// ItemInfo reaches the new object by SendMessage.
		switch ((int)itemType) {
	    case 0:
		{
			var obj=(GameObject)Instantiate(LifeRecoveryItem, transform.position, Quaternion.Euler(Vector3.zero));
		    var itemInfo = new ItemInfo(ItemType.LIFERECOVERY,50,0,0,0);
		    obj.SendMessage("SetItemInfo",itemInfo);

		}
		break;

	    case 1:
		{
        	var obj=(GameObject)Instantiate(GageUpItem,transform.position, Quaternion.Euler(Vector3.zero));
			var itemInfo = new ItemInfo(ItemType.POWERGAGEUP,0,50,0,0);
            // ItemAIのスクリプトを2つ同時には使えない
			obj.SendMessage("SetItemInfo",itemInfo);            

		}
		break;

	    case 2:
		{
			var obj=(GameObject)Instantiate(AtkUpItem, transform.position, Quaternion.Euler(Vector3.zero));
			var itemInfo = new ItemInfo(ItemType.ATKUP,0,0,0,30);
			obj.SendMessage("SetItemInfo",itemInfo);

		}
		break;

	    case 3: 
		{
			var obj=(GameObject)Instantiate(AtkUpItem,transform.position, Quaternion.Euler(Vector3.zero));
			var itemInfo = new ItemInfo(ItemType.ATKUP,0,0,0,30);
			obj.SendMessage("SetItemInfo",itemInfo);    

		}
		break;
        }


	}

	private void Flyaway(){
		
		var pos = mytransform.position;
		pos += flyawaypoint * Time.deltaTime*FlyawaySpeed;
		mytransform.position = pos;
		// Same parity rule as the ground enemy: an even integer z spins one way and an odd or
		// negative-odd z spins the other.
		if ((int)flyawaypoint.z % 2 == 0) {
			mytransform.Rotate(1000*Time.deltaTime*0.5f, 0, 1000*Time.deltaTime*0.5f);
		} else {
			mytransform.Rotate(-1000*Time.deltaTime*0.5f, 0, -1000*Time.deltaTime*0.5f);
		}
	}

	private void Dead() {
		var start = mytransform.position;
		start.z += 10;
		start.y++;
		start += Random.insideUnitSphere*2f;

		// Fly-away vector is the position plus (0, 1, 10) plus up to 2 units of random offset;
		// Flyaway adds it, scaled, every frame.
		flyawaypoint = start;
		status.died = true;
		
		myAnimator.SetBool("deathflag",true);
	}

	private void Remove(){
		Destroy(gameObject);
		Destroy(this);
	}

	public void SetItemType(ItemType i ) {
		itemType = i;
		setMtlColor(itemType);
		var boseLvAdd = AppManager.GameRound;
		// Example: HP 100 in round 3 becomes 100 + (int)(100·0.05·3) = 115.
		status.HP = status.HP+(int)(status.HP * 0.05f * boseLvAdd);
	}
	public void Damage(AttackInfo ai){
		// Hits after death keep lowering HP, but the died check below spawns the drop only once.
		status.HP -= ai.DamagePoint;

		//HPが0なら消失
		if (status.HP <= 0 && !status.died) {
			SoundManager.Instance.PlaySE(14);
			makeItem();
			Dead();
			sendScorePoint();
			status.died = true;
			
		}
	}

}

/// <summary>
/// Plain data handed to items and to the player's SetItem; each point field is the amount for its
/// kind of bonus.
/// </summary>
public class ItemInfo {
	public ItemType ItemType;
	public int LifeRecoveryPoint,
	PowerGageUpPoint,
	ScoreUpPoint,
	AtkUpPoint;

	public ItemInfo(ItemType it,int life,int gage,int score,int atk){
		this.ItemType = it;
		this.LifeRecoveryPoint = life;
		this.PowerGageUpPoint = gage;
		this.ScoreUpPoint = score;
		this.AtkUpPoint = atk;
	}
}
