/*
 * Controls the player. It spawns projectiles while a touch is held and launches them toward the
 * pointer on release. It also applies damage and item effects to CharacterStatus and runs the
 * attack-up and score-up timers during GAME. UI changes go by message name to the object tagged
 * GameController (SetHpText, SetGageText, Continue and the effect triggers). MaxHP is the HP at
 * Start and is the limit for both healing and PlayerContinue.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerCtr : MonoBehaviour{

    CharacterStatus status;
	/// <summary>
	/// Timer flags, each true while its matching time counts down.
	/// </summary>
	bool AtkPoweerUpflag;
	bool ScoreUpflag;
	/// <summary>
	/// Remaining boost seconds. Items add to them, and the timers run from Update subtract frame
	/// time.
	/// </summary>
	float AtkPowerUpTime;
	float ScoreUpTime;
	
    GameObject gameMain;
    Transform mytransform;

    //マウス入力サブ用
	List<GameObject> bulletobj;

    AudioSource audioSource;

	/// <summary>
	/// Replaced in Start by the status HP, then used as the cap for healing and for PlayerContinue.
	/// </summary>
	int MaxHP = 200;
	public Button ShootButton;
	public GameObject Bullet;
	public Animator DamageFlashAnim;

	int screenshotnum;
	
    // Use this for initialization
    void Start ()
    {
        status = GetComponent<CharacterStatus>();
        MaxHP = status.HP;
        gameMain = GameObject.FindWithTag("GameController");
		gameMain.SendMessage("SetHpText", status.HP);
        mytransform = transform;
        bulletobj = new List<GameObject>();

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
	void Update () {

		// Boost timers advance only in GAME, so they hold still during pause, continue and clear.
		if (AppManager.GamePhase == GameScenePhase.GAME) {
			
			//パワーアップ処理
			AtkPowerUp();
			ScoreUp ();
			
		}

		if (AppManager.GamePhase == GameScenePhase.PAUSE) {
		
		}

		if (AppManager.GamePhase == GameScenePhase.GAMEOVER) {

		}
	}

	//PC用
	void UI4PC()
	{
		//画面をタップした場合------弾生成-------------
		if (Input.GetMouseButtonDown (0)) {

			//クリックした場所にオブジェクトがあった場合は何もせず
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {

				// A press over UI skips spawning only when the selected object is named BomButton
				// or PauseButton. Presses on other UI still spawn.
				GameObject si = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

				if (si != null && si.name.Equals ("BomButton")) {
					return;
				}
				
				if (si != null && si.name.Equals ("PauseButton")) {
					return;
				}
			}

			// Held projectiles appear 3 units ahead of the player and 0.6 below.
			Vector3 vec = mytransform.position;
			vec.z += 3.0f;
            vec.y -= 0.6f;
			bulletobj.Add((GameObject)Instantiate(Bullet, vec, mytransform.rotation));
		}

		//弾出射--------------------------
		if (Input.GetMouseButtonUp (0))
        {
			foreach (GameObject bo in bulletobj) {
				if (bo != null)
				{
					Vector3 vec = Input.mousePosition;	
					vec.z =7.0f;
			
					vec = Camera.main.ScreenToWorldPoint(vec);	
					mytransform.LookAt(vec);
					
					
					//角度の強制修正
					Quaternion angle = mytransform.rotation;
					angle.x *= 1.1f;
					if(angle.x>0)
					{
						angle.x =0;
					}
					angle.y *= 1.5f;
					bo.transform.rotation = angle;
					
					bo.SendMessage("Shoot");
				}
			}
			bulletobj.Clear ();
		}
	}

	//スコアアップ
	void ScoreUp()
	{
		//スコアアップ中
		if (ScoreUpflag) {
			// Remaining time is written to status truncated, so 5.0 s minus 1.2 s gives 3. The
			// flag turns on one frame after time is added, and off once the time reaches 0.
			ScoreUpTime -= Time.deltaTime;
			status.ScoreUp = (int)ScoreUpTime;
		}
		
		//スコアアップ終了
		if (ScoreUpTime <= 0f && ScoreUpflag) {
			ScoreUpflag = false;
		}
		
		//スコアアップ開始
		if (ScoreUpTime > 0f && !ScoreUpflag) {
			ScoreUpflag = true;
		}
	}

	//パワーアップ制御
	void AtkPowerUp()
	{
		//パワーアップ中
		if (AtkPoweerUpflag) {
			AtkPowerUpTime -= Time.deltaTime;
			// Same timer rule as ScoreUp, applied to the attack boost.
			status.AtkPowerUp = (int)AtkPowerUpTime;
		}
		
		//パワーアップ終了
		if (AtkPowerUpTime <= 0f && AtkPoweerUpflag) {
			AtkPoweerUpflag = false;
		}
		
		//パワーアップ開始
		if (AtkPowerUpTime > 0f && !AtkPoweerUpflag) {
			AtkPoweerUpflag = true;
		}
	}

	//自キャラを出し続ける
	public void TouchDown()
	{
		// The held sound plays only when sound is on; TouchUp stops it.
		if (!AppManager.Instance.isSoundOff) {
			audioSource.Play();
		}
		
		Vector3 vec = mytransform.position;
		vec.z += 3.0f;
		vec.y -= 0.6f;
		bulletobj.Add((GameObject)Instantiate(Bullet, vec, mytransform.rotation));
	}

	//自キャラ射出
	public void TouchUp()
	{
		if (!AppManager.Instance.isSoundOff) {
			audioSource.Stop ();
			SoundManager.Instance.PlaySE(1);
		}
		
		foreach (GameObject bo in bulletobj) {
			if (bo != null)
			{
				// The aim point is the pointer projected 7 units into the scene, and the player
				// itself turns to face it.
				Vector3 vec = Input.mousePosition;	
				vec.z =7.0f;
				
				vec = Camera.main.ScreenToWorldPoint(vec);	
				mytransform.LookAt(vec);
				
				
				//角度の強制修正
				Quaternion angle = mytransform.rotation;
				// The facing is copied as a quaternion and its x and y parts are scaled, with x
				// held at 0 or below, before it goes to the projectile.
				angle.x *= 1.1f;
				if(angle.x>0)
				{
					angle.x =0;
				}
				angle.y *= 1.5f;
				bo.transform.rotation = angle;
				
				bo.SendMessage("Shoot");
			}
		}
		// Clearing the list after launch means each release fires only the projectiles made since
		// the last release.
		bulletobj.Clear ();
	}

	//自キャラダメージ
	public void Damage(AttackInfo ai)
	{

		// A dead player takes no more hits until it continues, so the death branch runs once.
		if (status.died) {
			return;
		}

		// With HP 30 and 50 damage, HP becomes -20 and is clamped to 0. This marks death and hands
		// over to Continue on the game object.
		status.HP -= ai.DamagePoint;
		
		if (status.HP <= 0 && !status.died) {
		
			//状事を死亡状態へ
			status.died = true;
			
			//0で固定
			status.HP = 0;
			
			SoundManager.Instance.PlaySE(3);

			gameMain.SendMessage("Continue");	

		} else {
			SoundManager.Instance.PlaySE(2);
			DamageFlashAnim.SetTrigger ("DamageFlashTrigger");
		}
		// The UI receives the new HP on both paths.
		gameMain.SendMessage("SetHpText", status.HP);
    }

	//発射力の変更
	public void SetAtkPower(int ap)
	{
		status.AtkPower = ap;
	}
	
	//自キャラを可能状態へ
	public void PlayerContinue()
	{
		// Restores full HP from MaxHP; clearing died lets Damage apply again.
		status.HP = MaxHP;
		gameMain.SendMessage("SetHpText", status.HP);
		status.died = false;
	}

	//アイテム作動
	public void SetItem(ItemInfo info)
	{
		//きのこを取る
		if (info.ItemType == ItemType.LIFERECOVERY) {
			
			//回復量分HPを増やす(最大値まで)
			status.HP = status.HP + info.LifeRecoveryPoint > MaxHP ? MaxHP : status.HP + info.LifeRecoveryPoint;
			
			//HPをＵＩに表示
			gameMain.SendMessage ("SetHpText", status.HP);

			//回復エフェクト用トリガー
			gameMain.SendMessage("LifeRecoveryEffectTrigger");
		}

		//ゲージを取る
		if (info.ItemType == ItemType.POWERGAGEUP) {

			// Like healing, which caps at MaxHP, the gauge caps at 100, so 90 plus 30 gives 100.
			status.PowerGage = status.PowerGage + info.PowerGageUpPoint > 100? 100 : status.PowerGage + info.PowerGageUpPoint;
			gameMain.SendMessage ("SetGageText", status.PowerGage);
			gameMain.SendMessage("BomGageEffectTrigger");
		}

		//スコアアップを取る
		if(info.ItemType == ItemType.SCOREUP){

			// The score boost caps at 30 s. With 25 left and 10 added, status and timer both
			// become 30; under the cap both grow by the item amount.
			status.ScoreUp += info.ScoreUpPoint;
			//経過時間割り出し用加算
			if(status.ScoreUp > 30)
			{
				status.ScoreUp = 30;
				ScoreUpTime = status.ScoreUp;
			}
			else
			{
				ScoreUpTime += info.ScoreUpPoint;
			}

			gameMain.SendMessage ("SetScoreUpText", status.ScoreUp);
		}

		//攻撃力アップを取る
		if (info.ItemType == ItemType.ATKUP) {

			// Same cap and timer rule, applied to the attack boost.
			status.AtkPowerUp += info.AtkUpPoint;

			//経過時間割り出し用加算
			if(status.AtkPowerUp > 30)
			{
				status.AtkPowerUp = 30;
				AtkPowerUpTime = status.AtkPowerUp;
			}
			else
			{
				AtkPowerUpTime += info.AtkUpPoint;
			}

			gameMain.SendMessage ("SetAtkUpText", status.AtkPowerUp);
			gameMain.SendMessage("AtkUpImageEffectTrigger");
		}
	}
}
