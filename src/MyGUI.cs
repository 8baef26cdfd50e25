/*
 * Runs the game scene's HUD and phase flow. It keeps AppManager.GamePhase and shows the panel set
 * for each phase. It also reflects player status in sliders and animators. Start picks tutorial or
 * game from a saved flag and sizes the HP slider from the player's starting HP. Other objects
 * reach it by message name (SetHpText, Continue, SetGageText and the effect triggers), and UI
 * buttons call its public handlers. The bomb moves through three stages held in bomChargeflag and
 * bomflag: taps fill the gauge, the gauge drains, then a tap fires a delayed strike on every
 * enemy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MyGUI : MonoBehaviour {

	private GameObject player;
	private CharacterStatus playerStatus;
	RaycastHit hit;

	/// <summary>
	/// Set while play is paused through PauseButton or OnApplicationPause. PauseButton toggles it,
	/// and the reward handlers clear it to resume play.
	/// </summary>
	bool pauseflag;
	/// <summary>
	/// Bomb stage flag, read together with bomChargeflag. While it is false the gauge is still
	/// draining and taps are ignored; once it is true the next Bom call fires.
	/// </summary>
	bool bomflag;
	/// <summary>
	/// Set once taps in Bom have filled the gauge to 100, and cleared again when the bomb fires.
	/// </summary>
	bool bomChargeflag;

	/// <summary>
	/// Time.time when the continue countdown began, set in Continue.
	/// </summary>
	float ContinueStartTime;
	/// <summary>
	/// Counted in whole seconds; the offer ends once more than this many seconds have passed.
	/// </summary>
	public int ContinueTime; //コンテニュー可能時間

	/// <summary>
	/// Scheduler used to delay ShootBom after the bomb effect appears.
	/// </summary>
	public MyTime mytime;
	
	//ＵＩオブジェクト(テキスト)取得用
	public Text  hpText;
	public Text  scoreText;
	public Text  GOscoreText;
	public Text  GObestText;
	public Text ContinueTimeText;
	public Text ClearCountNumText;
	
	public Text LvNumText;
	
	//UIオブジェクトパネル(全体)取得用
	public GameObject GameUIPanel;
	public GameObject PauseUIPanel;
	public GameObject GameOverUIPanel;
	public GameObject TutorialUIPanel;
	public GameObject CautionPanel;
	public GameObject GameClearPanel;
	public GameObject ContinuePanel;
	public GameObject BestImage;

	public GameObject BomParticle;
	public GameObject BomShootButton;
	public GameObject BomChargeButton;
	
	//チュートリアルの表示パネル
	public UnityEngine.UI.Image TutorialImage1;
	public UnityEngine.UI.Image TutorialImage2;
	public UnityEngine.UI.Image TutorialImage3;
	public UnityEngine.UI.Image TutorialImage4;
	
	public Sprite ENTutorial1;
	public Sprite ENTutorial2;
	public Sprite ENTutorial3;
	public Sprite ENTutorial4;

	public GameObject PlayerRecoveryButton;

	public Slider HPSlider;
	public Slider BomSlider;

	public Animator BomAnim;

	public Animator DeadAnim;

	public Animator AtkUpImageAnim;
	public Animator LifelRecoveryAnim;
	public Animator BomGageAnim;
	public Animator BomHandAnim;


    //シーンInit
	void Start () {
		// Needs an object tagged Player that carries CharacterStatus; both references are kept for
		// the whole scene.
		player = GameObject.FindWithTag ("Player");
		playerStatus = player.GetComponent<CharacterStatus>();

		Vector2 res = GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution;
		Debug.Log ("width:" + res.x + "  height:" + res.y);

		pauseflag = false;
		PauseUIPanel.SetActive (false);

		//チュートリアルを是とするか否とするか
		if(getTutorialActive())
		{
			//チュートリアルあり
			AppManager.GamePhase = GameScenePhase.TUTORIAL;
			//ＵＩ表示、非表示管理
			setUIPanel(AppManager.GamePhase);
		}
		else
		{
			//チュートリアルなし
			AppManager.GamePhase = GameScenePhase.GAME;

			//ＵＩ表示、非表示管理
			setUIPanel(AppManager.GamePhase);
		}

		// The player's HP at scene start becomes the slider maximum, so later SetHpText values
		// show as a share of it.
		HPSlider.maxValue = playerStatus.HP;
		HPSlider.value = playerStatus.HP;

		// The gauge runs from 0 to 100, the same limit that Bom checks and that PlayerCtr caps at.
		BomSlider.maxValue = 100;
		BomSlider.value = 0;
		
		// For any system language other than Japanese, the four tutorial pages switch to the
		// English sprites.
		if(Application.systemLanguage != SystemLanguage.Japanese)
		{
			TutorialImage1.sprite = ENTutorial1;
			TutorialImage2.sprite = ENTutorial2;
			TutorialImage3.sprite = ENTutorial3;
			TutorialImage4.sprite = ENTutorial4;
		}

	}

    void Update()
    {

		//チュートリアルなら何もせず
		if (AppManager.GamePhase == GameScenePhase.TUTORIAL) {
				
		}

		//ゲームシーンならプレイヤー情報を元にステータス表示
		if (AppManager.GamePhase == GameScenePhase.GAME) {			
		
			//攻撃力アップ中ならAtkUpImageを表示
			if(playerStatus.AtkPowerUp > 0){
				// PlayerCtr stores the remaining boost time truncated to int, so the image shows
				// only while at least one whole second is left. At 0.8 s left the image is off.
				AtkUpImageAnim.SetBool ("AtkUpImageflag", true);
			}
			else{
				AtkUpImageAnim.SetBool ("AtkUpImageflag", false);
			}

			//スコアアップ適用中ならエフェクト
			if(playerStatus.ScoreUp >= 0){
				SetScoreUpText(playerStatus.ScoreUp);
			}

			// Runs once per frame in GAME, so the drain speed follows the frame rate.
			CalcuBomCharge();
		}

		//ポーズ中なら何もせず
		if (AppManager.GamePhase == GameScenePhase.PAUSE) {
		}

		//コンテニュー中なら
		if (AppManager.GamePhase == GameScenePhase.CONTINUE) {

			// Elapsed seconds are truncated. With ContinueTime 10, at 10.9 s cTime is 0 and the
			// text shows 0; at 11.0 s cTime is -1, which ends the offer.
			int eTime = (int)(Time.time -ContinueStartTime);
			int cTime = ContinueTime - eTime;

			//コンテニュー可能時間が過ぎたらゲームオーバー
			if(cTime<0){
				cTime = 0;
				// BroadcastMessage reaches GameOver on this object and its children. GameOver
				// moves the phase to GAMEOVER, so this branch stops after one call.
				gameObject.BroadcastMessage("GameOver");
			}

			ContinueTimeText.text =cTime.ToString();
		}

		//ゲームクリア中なら
		if (AppManager.GamePhase == GameScenePhase.GAMECLEAR) {
		}

		//ゲームオーバーならカメラのみ動かす
		if (AppManager.GamePhase == GameScenePhase.GAMEOVER) {
			// Turns the main camera toward the direction from this object to (0, 5, 3). Each frame
			// covers a share of the remaining angle set by Time.deltaTime * 0.5, so the turn eases
			// out.
			if(playerStatus.died){
			Vector3 newDir =  new Vector3 (0, 5, 3) - transform.position;
			Quaternion AfterLookatRotation =  Quaternion.LookRotation (newDir);
			Camera.main.transform.rotation =  Quaternion.Slerp (Camera.main.transform.rotation, AfterLookatRotation, Time.deltaTime * 0.5f);		
			}
		}
	}

    /*----------------------------*/
	void OnApplicationPause (bool pauseStatus){
		
		// Only a pause during GAME becomes the in-game pause; other phases are left as they are.
		// Returning to the app does not unpause, which is left to PauseButton.
		if (pauseStatus) {
			Debug.Log("applicationWillResignActive or onPause");
			// アプリが止まる直前
			// 各フラグ格納用
			if(AppManager.GamePhase == GameScenePhase.GAME){
				// With the flag set, the next PauseButton press resumes play instead of pausing
				// again.
				pauseflag = true;
				AppManager.Instance.ads.ShowAdsPause();
				AppManager.GamePhase = GameScenePhase.PAUSE;
				setUIPanel(AppManager.GamePhase);
				Time.timeScale = 0f;
			}
		} else {
			Debug.Log("applicationDidBecomeActive or onResume");
			// アプリが再開された直後
		}
	}

	//ボムゲージ増減
	private void CalcuBomCharge(){
		
		CharacterStatus cs = playerStatus;
		
		// Drain stage: after the gauge reaches 100 it falls by 2 per frame. From 100 it takes 51
		// frames to drop below 0 and arm the bomb.
		if (bomChargeflag && !bomflag) 
		{
			cs.PowerGage -= 2;
			
			// The drain stops at 0 and returns before updating the slider, so the slider keeps its
			// last non-negative value.
			if(cs.PowerGage < 0)
			{
				cs.PowerGage = 0;
				bomflag = true;
				return;
			}

			float num = cs.PowerGage <= 0 ? 0 : cs.PowerGage;

			//ボタンの大きさ(最低0.5～最大1.0)をゲージに応じて変更
			float n = 0.5f + (100 - num) / 200;
			BomShootButton.transform.localScale = new Vector3(n,n,n);
			
			BomSlider.value = cs.PowerGage;

		}
		// Armed stage: the shoot button pulses between scale 0.9 and 1.1, about once every 0.9 s.
		if (bomChargeflag && bomflag) 
		{
			//脈打つように大きさを変更
			float n = 1f + Mathf.Sin(Time.time * 7f) * 0.1f;
			BomShootButton.transform.localScale = new Vector3(n,n,n);
		}
	}

/*===========================================================================================*/
    //フェーズに応じて表示ＵＩの切り替え
	private void setUIPanel(GameScenePhase gsp)
	{

		//チュートリアル
		if (gsp == GameScenePhase.TUTORIAL) {
			// Each branch sets the five phase panels. Only TUTORIAL and GAME touch GameUIPanel, so
			// it stays as it was in the other phases.
			TutorialUIPanel.SetActive(true);
			GameUIPanel.SetActive(true);
			PauseUIPanel.SetActive(false);
			GameOverUIPanel.SetActive(false);
			GameClearPanel.SetActive(false);
			ContinuePanel.SetActive(false);
		}

		//ゲーム
		if (gsp == GameScenePhase.GAME) {
			TutorialUIPanel.SetActive(false);
			GameUIPanel.SetActive(true);
			PauseUIPanel.SetActive(false);
			GameOverUIPanel.SetActive(false);
			GameClearPanel.SetActive(false);
			ContinuePanel.SetActive(false);
			
			//現在のレベルを表示
			setLvNumText();
		}

		//ポーズ
		if (gsp == GameScenePhase.PAUSE) {
			TutorialUIPanel.SetActive(false);
			PauseUIPanel.SetActive(true);
			GameOverUIPanel.SetActive(false);
			GameClearPanel.SetActive(false);
			ContinuePanel.SetActive(false);
		}

		//コンテニュー
		if (gsp == GameScenePhase.CONTINUE) {
			TutorialUIPanel.SetActive(false);
			PauseUIPanel.SetActive(false);
			GameOverUIPanel.SetActive(false);
			GameClearPanel.SetActive(false);
			ContinuePanel.SetActive(true);
		}

		//ゲームクリア
		if (gsp == GameScenePhase.GAMECLEAR) {
			TutorialUIPanel.SetActive(false);
			PauseUIPanel.SetActive(false);
			GameOverUIPanel.SetActive(false);
			GameClearPanel.SetActive(true);
			ContinuePanel.SetActive(false);
		}

		//ゲームオーバー
		if (gsp == GameScenePhase.GAMEOVER) {
			TutorialUIPanel.SetActive(false);
			PauseUIPanel.SetActive(false);
			GameOverUIPanel.SetActive(true);
			GameClearPanel.SetActive(false);
			ContinuePanel.SetActive(false);
		}
	}
	
	//テキスト表示
	private void setText(Text g,string text)
	{
		g.text = text;
	}

	//ゲームオーバーＵＩ受け渡し
	private void setGameOverUI()
	{		
		setUIPanel(GameScenePhase.GAMEOVER);
		
		//スコア取得
		int gameScore = AppManager.Instance.GameScore;
		int loadBestScore = AppManager.Instance.BestScore;

		//歴代ベスト以上ならBestImageを表示
		if(gameScore > loadBestScore)
		{
			// A new best replaces the best-score text with BestImage and is saved at once.
			// Otherwise the previous best is shown beside the score.
			GObestText.gameObject.SetActive(false);
			BestImage.SetActive(true);
			// "#,0" adds digit grouping, so 12345 shows as 12,345 under an English culture.
			GOscoreText.text = gameScore.ToString("#,0");

			//セーブ処理
			AppManager.Instance.SaveBestScore(gameScore);

		}
		else
		{
			GOscoreText.text = gameScore.ToString("#,0");
			GObestText.text = "Best: " + loadBestScore.ToString("#,0");
			BestImage.SetActive(false);
		}
	}
	
	//ゲーム中ＵＩにラウンドレベルを表示	
	private void setLvNumText ()
	{
		int lv = AppManager.GameLevel;
		int round = AppManager.GameRound;

		// Level and round are zero-based. Round 0 with level 2 shows "3", and round 1 with level 0
		// shows "2 - 1".
		LvNumText.text =  round <= 0 ? (lv + 1).ToString () : (round + 1).ToString () + " - " + (lv + 1).ToString ();
	}

	//Tutorialのアクティブフラグをもらう
	private bool getTutorialActive()
	{
		return AppManager.Instance.Tutorialflag;
	}

	//キャラクターのダメージ状態をもらい処理を割り振る
	public void CautionPanelActive(bool b)
	{
		CautionPanel.SetActive(b);
	}

	//スコア表示
	public void SetScoreText(int num)
	{
		string num2 = num.ToString("#,0");
		setText(scoreText, num2);
	}
	
	//HP表示
	public void SetHpText(int num)
	{
		string num2 = "Hp:"+num.ToString();

		// PlayerCtr sends this by message name after each HP change.
		HPSlider.value = num;
	}
	
	//Gage表示
	public void SetGageText(int num)
	{
		// PlayerCtr sends the capped gauge value here when a gauge item is taken.
		BomSlider.value = num;
	}
	
	//AtkUp表示
	public void SetAtkUpText(int num)
	{
		string num2 = "AtkUp:"+num.ToString();
	}
	
	//ScoreUp表示
	public void SetScoreUpText(int num)
	{
		string num2 = "ScoreUp:"+num.ToString();
	}

	//必殺発動
	private void ShootBom()
	{
		CharacterStatus cs = playerStatus;
		
		//全ての敵キャラ破壊
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemyobj in enemys)
		{
			int damage = 100;
			AttackInfo ai = new AttackInfo(damage, Vector3.zero);
			enemyobj.SendMessage("Damage", ai);
		}

		//ボス敵キャラ破壊
		GameObject bossEnemy = GameObject.FindGameObjectWithTag("Boss");
		if(bossEnemy !=null)
		{
			int damage = 100;
			AttackInfo ai = new AttackInfo(damage, Vector3.zero);
			bossEnemy.SendMessage("Damage", ai);
		}

		//捕まった敵キャラ破壊
		GameObject enemyitem = GameObject.FindGameObjectWithTag("ItemCarryEnemy");
		if(enemyitem !=null)
		{
			int damage = 100;
			AttackInfo ai = new AttackInfo(damage, Vector3.zero);
			enemyitem.SendMessage("Damage", ai);
		}
	}
/*==========================================================================*/



	//ボム発動
	public void Bom()
	{
		// Taps during the drain stage are ignored.
		if (bomChargeflag && !bomflag) return;

		CharacterStatus cs = playerStatus;
		
		//bomフラグの状態で必殺かゲージ回復
		if (bomChargeflag && bomflag) 
		{
			//フラグと必殺ゲージを戻す
			bomChargeflag = false;
			// Both flags and the buttons are reset before the strike, so the next taps start a new
			// charge.
			bomflag = false;

			//最低値に戻す
			BomChargeButton.SetActive(true);
			BomShootButton.SetActive(false);

			SoundManager.Instance.PlaySE(0);

			//エフェクト生成
			Vector3 vecEffect = new Vector3 (0, 0.25f, 0);
			// ShootBom runs 0.5 s later through MyTime, which counts in FixedUpdate. It therefore
			// waits while Time.timeScale is 0.
			GameObject obj = (GameObject)Instantiate (BomParticle, vecEffect, Quaternion.Euler(0.0F,180.0F,0.0F));

			//0.5秒後に必殺発動
			mytime.TimeEvent(0.5f, ShootBom);

			BomHandAnim.SetTrigger ("NormalTrigger");
		}
		else 
		{
			SoundManager.Instance.PlaySE(7);

			// Each tap adds 2 to both the status gauge and the slider, so from empty it takes 50
			// taps to reach 100.
			cs.PowerGage += 2;
			BomSlider.value += 2;
			
			// Reaching 100 starts the drain stage in CalcuBomCharge and swaps the charge button
			// for the shoot button.
			if(cs.PowerGage >= 100){
			
				//必殺エフェクトHandエフェクト
				BomHandAnim.SetTrigger("BomHandTrigger");
			
				bomChargeflag = true;
				BomChargeButton.SetActive(false);
				BomShootButton.SetActive(true);
			}
			
		}
	}

	//Ｕｉイベント



    //プレイ中にポーズボタンで、ポーズパネル表示
	public void PauseButton()
	{
		// Toggles between PAUSE and GAME. While timeScale is 0, Time.time and FixedUpdate stop, so
		// MyTime events and time-based motion wait.
		pauseflag = pauseflag ? false : true;

		if(pauseflag)
		{
			AppManager.Instance.ads.ShowAdsPause();
			Time.timeScale = 0.0f;
			AppManager.GamePhase = GameScenePhase.PAUSE;
		}
		else
		{
			AppManager.Instance.ads.ShowAdsGame();
			Time.timeScale = 1.0f;
			AppManager.GamePhase = GameScenePhase.GAME;
		}

		//ＵＩ表示、非表示管理
		setUIPanel(AppManager.GamePhase);
	}
	
	//ポーズ時リトライボタンで、リトライ
	public void RetryButton()
	{	
		SoundManager.Instance.PlaySE(8);

		int gameScore = AppManager.Instance.GameScore;
		int loadBestScore = AppManager.Instance.BestScore;


		// A beaten best is saved before GameScene is loaded again.
		if(gameScore > loadBestScore)
		{
			//セーブ処理
			AppManager.Instance.SaveBestScore(gameScore);
		}
		
		//BGM削除
		SoundManager.Instance.StopBGM();
		
		//このまま再読み込みでリトライ
		Application.LoadLevel( "GameScene" );
	}

	//ゲームクリアＵＩ
	public void GameClear()
	{
		AppManager.GamePhase = GameScenePhase.GAMECLEAR;
		
		//ゲームクリアパネルのみ表示
		setUIPanel(AppManager.GamePhase);

		//ゲームクリア中のリワードが有効か無効かで回復ボタン表示
		if (!AppManager.Instance.ads.IsReadyUnityAdRewarded ()) {
			PlayerRecoveryButton.SetActive(false);
		} else {
			PlayerRecoveryButton.SetActive(true);
		}

		//現在のクリアしたラウンドを表示
		int num = AppManager.GameRound + 1;
		ClearCountNumText.text = num.ToString ();
	}

	//ゲームクリアから次のステージへ
	public void GameClear2Game()
	{
		// GameStart is broadcast to this object and its children after the phase is already GAME.
		AppManager.GamePhase = GameScenePhase.GAME;
		
		//通常のゲームパネルのみ表示
		setUIPanel(AppManager.GamePhase);

		//ゲーム進捗
		gameObject.BroadcastMessage("GameStart");			
	}

	//プレイヤー死亡した時に生存フェーズへ移行
	public void Continue () {
		// Reached by message from PlayerCtr when HP falls to 0. Without a ready rewarded ad the
		// continue offer is skipped and the game ends at once.
		Debug.Log("Continue");

		if (!AppManager.Instance.ads.IsReadyUnityAdRewarded ()) {
			GameOver ();

		} else {
			ContinueTimeText.text = ContinueTime.ToString ();
			// Starts the countdown that Update reads in the CONTINUE phase.
			ContinueStartTime = Time.time;
			
			AppManager.GamePhase = GameScenePhase.CONTINUE;
			
			//コンテニューパネルのみ表示
			setUIPanel (AppManager.GamePhase);

			DeadAnim.SetTrigger("DeadTrigger");
		}
	}

	//敵キャラを流しつつ、プレイヤーキャラ生存
	public void ContinueButton()
	{
		// Restores GAME and broadcasts StageContinue to this object's hierarchy. Through
		// PlayerContinue, the player then refills HP and clears its died flag.
		AppManager.GamePhase = GameScenePhase.GAME;

		//通常のゲームパネルのみ表示
		setUIPanel (AppManager.GamePhase);

		gameObject.BroadcastMessage("StageContinue");
		player.SendMessage ("PlayerContinue");
	}

	//ゲームオーバー処理
	public void GameOver()
	{
		// Also reached through BroadcastMessage when the continue countdown runs out. The score
		// check and save happen in setGameOverUI.
		AppManager.Instance.ads.ShowAdsEnd();

		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlaySE(10);
		AppManager.GamePhase = GameScenePhase.GAMEOVER;
		
		//GAMEOVERパネルのみ表示
		setGameOverUI ();		
	}

	//ゲームオーバーパネルからタイトルへボタン
	public void ReturnButton()
	{	
		SoundManager.Instance.PlaySE(9);

		int gameScore = AppManager.Instance.GameScore;
		int loadBestScore = AppManager.Instance.BestScore;
		
		// Same best-score save as RetryButton, then the Title scene is loaded.
		if(gameScore > loadBestScore)
		{
			//セーブ処理
			AppManager.Instance.SaveBestScore(gameScore);
		}

		//BGM削除
		SoundManager.Instance.StopBGM();

		Application.LoadLevel( "Title" );
	}
	
	//チュートリアルゲームからチュートリアル用インフォメーションパネルのボタンを押して通常ゲームへ移行
	public void Tutorial2Game()
	{
		AppManager.GamePhase = GameScenePhase.GAME;
		
		//通常のゲームパネルのみ表示
		setUIPanel(AppManager.GamePhase);
		
		gameObject.BroadcastMessage("GameStart");		
	}

	public void LifeRecoveryEffectTrigger()
	{
		LifelRecoveryAnim.SetTrigger ("LifeRecoveryEffectTrigger");
	}

	/// <summary>
	/// All three effect methods fire a trigger named LifeRecoveryEffectTrigger, so each of their
	/// animators needs a trigger with that name.
	/// </summary>
	public void BomGageEffectTrigger()
	{
		BomGageAnim.SetTrigger ("LifeRecoveryEffectTrigger");
	}

	public void AtkUpImageEffectTrigger()
	{
		AtkUpImageAnim.SetTrigger ("LifeRecoveryEffectTrigger");
	}

	public void ButtonMoveSE()
	{
		SoundManager.Instance.PlaySE(8);
	}

	public void ButtonReturnSE()
	{
		SoundManager.Instance.PlaySE(9);
	}
	public void RewardContinueButton () {
		if (AppManager.Instance.ads.IsReadyUnityAdRewarded ()) {
			AppManager.Instance.ads.ShowUnityAdRewarded((result) => {
				// Only a finished view continues the game. A skipped or failed ad leaves the
				// CONTINUE phase and its countdown running.
				if(result == ShowResult.Finished){
						//広告視聴完了後処理
						
						ContinueButton();
						// If a pause is still flagged, it is undone as well so that time runs
						// again in GAME.
						if(pauseflag){
							pauseflag = false;
							AppManager.Instance.ads.ShowAdsGame();
							Time.timeScale = 1.0f;
							AppManager.GamePhase = GameScenePhase.GAME;
							setUIPanel(AppManager.GamePhase);
						}

						Debug.Log("rewarded");
				}
			});
			
		} else {
			Debug.Log ("Unity Ad Reward is not ready");
		}
	}
	/// <summary>
	/// Works like RewardContinueButton but only refills the player's HP. The phase changes only
	/// when a flagged pause is undone.
	/// </summary>
	public void RewardRecoveryButton () {
		if (AppManager.Instance.ads.IsReadyUnityAdRewarded ()) {
			AppManager.Instance.ads.ShowUnityAdRewarded((result) => {
				if(result == ShowResult.Finished){
					//広告視聴完了後処理

					player.SendMessage ("PlayerContinue");

					if(pauseflag){
						pauseflag = false;
						AppManager.Instance.ads.ShowAdsGame();
						Time.timeScale = 1.0f;
						AppManager.GamePhase = GameScenePhase.GAME;
						setUIPanel(AppManager.GamePhase);
					}
					
					Debug.Log("rewarded");
				}
			});
			
		} else {
			Debug.Log ("Unity Ad Reward is not ready");
		}
	}
}
