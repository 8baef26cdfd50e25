/*
 * Runs one play session: it resets score, level and round, spawns enemies during the normal phase
 * from per-level probability tables, and switches to a boss wave once a timer fires and the field
 * is empty. Update works as a state machine. The flags Bossflag, BossMakeflag and
 * CautionPanelflag, together with timers scheduled on myTime, move it from normal spawning to the
 * caution warning, then to the boss wave, and back to the next level. A boss wave cleared without
 * losing HP raises the rare-enemy level used in a later normal phase. The public methods handle
 * continuing, scoring, pausing, exiting and retrying, and all ad calls go through AppManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamesController : MonoBehaviour {
	/// <summary>
	/// Signature shared by the int overloads of makeGoblin, makeCyclop, makeSkyEnemy and
	/// makeMiniGolem, so a column index of the spawn table can select a spawner.
	/// </summary>
	private delegate void MakeEnemyDelegate(int i);

	/// <summary>
	/// Radius of the sky spawn sphere, read once in Start from the DrawSphereGizmo on SkyBornpoint.
	/// </summary>
	private float skybornpointsize;
	private CharacterStatus playerStatus;
	/// <summary>
	/// Set by the timer 15 seconds after GameStart; it stops normal spawning and starts the wait
	/// for the field to empty.
	/// </summary>
	private bool Bossflag;
	/// <summary>
	/// Set by makeBoss once the boss wave has actually been spawned.
	/// </summary>
	private bool BossMakeflag;
	/// <summary>
	/// True during the 2-second warning before the wave; it keeps Update from scheduling makeBoss
	/// again on every frame of that wait.
	/// </summary>
	private bool CautionPanelflag;

	/// <summary>
	/// One row per GameLevel 0 to 9, each with twelve cumulative thresholds; column i pairs with
	/// MakeEnemyDelegateList[i].
	/// </summary>
	private List<int[]> NormalPhaseEnemyMakeList;
	private List<MakeEnemyDelegate> MakeEnemyDelegateList;

	/// <summary>
	/// Raised together with RareLevel after a boss wave cleared without damage; it stays raised
	/// until a normal phase at GameLevel 5 or above consumes it.
	/// </summary>
	private bool RareEnemyFlag;
	/// <summary>
	/// Player HP recorded when the boss wave spawned, compared when the wave is cleared.
	/// </summary>
	private int BossBattleStartHP;
	private int RareLevel;

	/// <summary>
	/// GameLevel at which clearing a boss wave also spawns an item-carrying enemy.
	/// </summary>
	private int ItemCarryEnemyEncountLevel;

	public GameObject GroundEnemy1;
	public GameObject GroundEnemy2;
	public GameObject GroundEnemy3;
	public GameObject SkyEnemy;
	public GameObject ItemCarryEnemy;
	public GameObject RareEnemy;
	public GameObject BossEnemy;
	
	public Transform Bornpoint1;
	public Transform Bornpoint2;
	public Transform SkyBornpoint;
	public Transform ItemCarryBornPoint;
	
	public MyTime myTime;

	/// <summary>
	/// Divisor of the 240-frame spawn interval in makeNormalPhaseEnemy, so it must not be zero;
	/// GameLevelUpdate raises it by 2 per level and caps it at 13.
	/// </summary>
	[Range(1,20)][SerializeField]
	public int EnemyMakeSpeed;

	/// <summary>
	/// Upper bound on GameRound when adding extra enemy pairs to boss waves.
	/// </summary>
	public int MaxRoundBossLevel;

	private AppManager am;
	/// <summary>
	/// Game state saved by OnClickPause and restored by OnClickResume.
	/// </summary>
	private AppManager.GameState gamestateBeforPause;
	private bool isHitInterstitialAd;
	/// <summary>
	/// Chooses AdMob over the Unity non-rewarded ad in ShowGameEndInterstitialAd; it is set only in
	/// CallbackWebConfigLoaded and stays false otherwise.
	/// </summary>
	private bool isAdMobInterstitial;
	
	private void Start () {
		// timeScale is global and persists across scene loads, and OnClickRetry reloads without
		// resetting it, so normal speed is restored here.
		Time.timeScale =1.0f;

		// Update spawns nothing while the phase stays TUTORIAL.
		AppManager.GamePhase = GameScenePhase.TUTORIAL;



		skybornpointsize = SkyBornpoint.GetComponent<DrawSphereGizmo>().SphereSize;
		playerStatus = GameObject.FindWithTag("Player").GetComponent<CharacterStatus>();
		AppManager.Instance.GameScore = 0;
		AppManager.GameLevel =0;
		AppManager.GameRound = 0;
		// With the tutorial off, the first 15-second normal phase starts at once; otherwise
		// GameStart has to be called later.
		if (!AppManager.Instance.Tutorialflag) {
			GameStart();
		}

		NormalPhaseEnemyMakeList = new List<int[]>();
		// Rows are cumulative: makeNormalPhaseEnemy draws 1 to 99 and takes the first nonzero
		// entry at least that large. In row 0, a draw of 1 to 70 picks column 0 (a goblin) and 71
		// to 99 picks column 6 (a sky enemy). A 0 means that column never spawns on that level,
		// and every row contains 100, so each draw spawns something.
		NormalPhaseEnemyMakeList.Add(new int[] {70,0,0,0,0,0,100,0,0,0,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] {40,70,0,0,0,0,100,0,0,0,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] {30,60,70,0,0,0,100,0,0,0,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] {30,50,65,0,0,0,85,100,0,0,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] {15,30,50,60,0,0,80,100,0,0,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] { 0,30,50,65,0,0,0,85,0,100,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] { 0,20,40,55,65,0,0,75,90,100,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] { 0,20,40,55,70,0,0,75,85,100,0,0});
		NormalPhaseEnemyMakeList.Add(new int[] { 0,20,40, 0,60,70,0,80,90,100,0,0});
		// Row 9 uses all twelve columns, so every type appears at all three levels.
		NormalPhaseEnemyMakeList.Add(new int[] {10,20,30,36,42,48,58,68,78,86,94,100});
		
		// Entries come in threes per type, and the index modulo 3 gives the enemy level: columns 0
		// to 2 are goblins at levels 0, 1 and 2, columns 3 to 5 cyclops, 6 to 8 sky enemies and 9
		// to 11 mini golems.
		MakeEnemyDelegateList = new List<MakeEnemyDelegate>();
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeGoblin));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeGoblin));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeGoblin));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeCyclop));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeCyclop));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeCyclop));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeSkyEnemy));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeSkyEnemy));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeSkyEnemy));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeMiniGolem));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeMiniGolem));
		MakeEnemyDelegateList.Add(new MakeEnemyDelegate(makeMiniGolem));

		BroadcastMessage("CautionPanelActive", false, SendMessageOptions.DontRequireReceiver);

		// The integer overload excludes the upper bound, so in the first round the item carrier
		// appears after the boss wave of a level from 2 to 7.
		ItemCarryEnemyEncountLevel = UnityEngine.Random.Range(2, 8);


		am = AppManager.Instance; 
		am.gamestate = AppManager.GameState.GameLoading;
		am.data.CountUpPlayCount();
		// CallbackWebConfigLoaded runs when the config arrives and may request an interstitial
		// again.
		am.LoadWebConfig(CallbackWebConfigLoaded);

		// The interstitial is already requested here, before the web config is loaded.
		isHitInterstitialAd = am.ads.IsHitGameEndInterstitialDisplay();
		if(isHitInterstitialAd){
			am.ads.RequestAdMobInterstitial();
		} 
	}
	
	private void Update () {
		// Every other phase does nothing here, so spawning and boss checks halt while paused,
		// continuing, cleared or over.
		if (AppManager.GamePhase == GameScenePhase.GAME) {
			if (Bossflag == false) {
                // The rare enemy is made at level RareLevel - 1; since RareLevel is 1 to 3 when
                // the flag is raised, that gives level 0 to 2.
                if (RareEnemyFlag && AppManager.GameLevel > 4) {
					RareEnemyFlag = false;
					makeRareEnemy(RareLevel - 1);
				}
				makeNormalPhaseEnemy();
			}

			// Boss stage one: normal spawning has stopped, and once no Enemy-tagged object
			// remains, the caution panel and sound start and makeBoss is scheduled 2 seconds
			// later.
			if(Bossflag == true && BossMakeflag == false && !CautionPanelflag) {
				GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
				if(enemys.Length == 0) {
					CautionPanelflag = true;
					BroadcastMessage("CautionPanelActive", true, SendMessageOptions.DontRequireReceiver);
					SoundManager.Instance.PlaySE(11);
					DelegateTimeEvent a = new DelegateTimeEvent(makeBoss);
					myTime.TimeEvent(2.0f, a);

					// Level 9 is the wave that includes BossEnemy, so background track 1 replaces
					// the normal track.
					if (AppManager.GameLevel == 9)
					{
						//BGM
						Debug.Log("BGM Boss Start");
						SoundManager.Instance.StopBGM();
						SoundManager.Instance.PlayBGM(1);
					}
				}
			}

			// Boss stage two: the wave counts as cleared only when no Enemy or Boss object remains
			// and the player is alive.
			if(Bossflag == true && BossMakeflag == true && !CautionPanelflag) {
				GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
				if(enemys.Length == 0 && GameObject.FindGameObjectWithTag("Boss") == null && !playerStatus.died) {
					// Example: if HP was 5 at makeBoss and is still 5, RareLevel goes from 0 to 1;
					// the next such clear makes it 2, and it then stays at 3. Any damage resets it
					// to 0.
					if (playerStatus.HP == BossBattleStartHP) {
						RareEnemyFlag = true;
						RareLevel ++;
						if (RareLevel > 3) {
							RareLevel = 3;
						}
					}
					else {
						RareLevel = 0;
					}

					// Clearing both flags lets normal spawning resume on the next frame.
					resetBossflag();

					// After level 9 the item-carrier level is rerolled to 0 to 8 for the next
					// round and GameClear is broadcast; GameStart is not called on this path, so
					// no new boss timer is scheduled here.
					if(AppManager.GameLevel == 9) {
						ItemCarryEnemyEncountLevel = UnityEngine.Random.Range(0, 9);
						SoundManager.Instance.PlaySE(12);
						gameObject.BroadcastMessage("GameClear");
					}
					else {
						GameStart();
					}

					// Checked before GameLevelUpdate, so this compares the level just cleared;
					// after a level 9 clear the reroll of 0 to 8 never matches.
					if (AppManager.GameLevel == ItemCarryEnemyEncountLevel) {
						GameObject[] itemcarry = GameObject.FindGameObjectsWithTag("ItemCarryEnemy");
						if (itemcarry == null || itemcarry.Length == 0) {
							makeItemCarryEnemy();
						}
					}

					GameLevelUpdate();
				}
			}

			// Chance of about 0.03% per frame, roughly once in 3,300 frames, and only when no item
			// carrier exists.
			if (UnityEngine.Random.value < 0.0003) {
				GameObject[] itemcarry = GameObject.FindGameObjectsWithTag("ItemCarryEnemy");
				if (itemcarry == null || itemcarry.Length == 0) {
					makeItemCarryEnemy();
				}
			}
			
		} else if (AppManager.GamePhase == GameScenePhase.PAUSE) {

		} else if (AppManager.GamePhase == GameScenePhase.CONTINUE) {
			
		} else if (AppManager.GamePhase == GameScenePhase.GAMECLEAR) {
			
		} else if (AppManager.GamePhase == GameScenePhase.GAMEOVER) {
		}
	}

	/// <summary>
	/// Called by myTime 2 seconds after the caution starts; BossMakeflag is set before the wave
	/// spawns, and HP is recorded for the no-damage check.
	/// </summary>
	private void makeBoss() {
		CautionPanelflag = false;
		BroadcastMessage("CautionPanelActive", false, SendMessageOptions.DontRequireReceiver);
		BossMakeflag = true;
		makeBossPhaseEnemy();
		BossBattleStartHP = playerStatus.HP;
	}
	
	private void resetBossflag() {
		Bossflag = false;
		BossMakeflag = false;
	}

	private void GameLevelUpdateAfterSec(int sec) {
		myTime.TimeEvent(sec, new DelegateTimeEvent(BossflagEnable));
	}

	private void BossflagEnable() {
		Bossflag = true;
	}

	/// <summary>
	/// Level runs 0 to 9 and wraps with a round increment: 9 becomes 10, then 0, and the round goes
	/// up by one. Speed goes 5, 7, 9, 11, 13 and stays at 13; an inspector value above 13 is cut to
	/// 13 at the first level-up.
	/// </summary>
	private void GameLevelUpdate() {
		AppManager.GameLevel++;
		if (AppManager.GameLevel > 9) {
			AppManager.GameRound++;
			AppManager.GameLevel = 0;
		}

		EnemyMakeSpeed+=2;
		if (EnemyMakeSpeed > 13)
		{
			EnemyMakeSpeed = 13;
		}

		// Tells child objects to refresh the level display.
		gameObject.BroadcastMessage("setLvNumText");
	}

	/// <summary>
	/// Builds a fixed formation for the current GameLevel, plus extra mirrored pairs per round;
	/// only one branch matches. Positions are world coordinates.
	/// </summary>
	private void makeBossPhaseEnemy() {
		if (AppManager.GameLevel == 0) {
			makeGoblin(new Vector3(0,0,5), 0);
			makeGoblin(new Vector3(3,0,2), 0);
			makeGoblin(new Vector3(-3,0,2), 0);
			makeGoblin(new Vector3(0,0,2), 1);

            // Round is capped at MaxRoundBossLevel, and round 0 adds no extra pairs.
            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i=0; i<Round; i++)
            {
                // 6*Round/2 is integer math, equal to 3*Round, so in round 2 x falls between 1 and
                // 6. The int overload gives z from 0 to 7 and level from 0 to 2, and each pair
                // shares z and level, mirrored across x = 0.
                float posx = UnityEngine.Random.Range(1.0f, 6*Round/2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeGoblin(new Vector3(posx, 0, posz), level);
                makeGoblin(new Vector3(-posx, 0, posz), level);
            }
			
		}
		if (AppManager.GameLevel == 1) {
			makeGoblin(new Vector3(0,0,2), 2);
			makeGoblin(new Vector3(2,0,2), 1);
			makeGoblin(new Vector3(-2,0,2), 1);
			makeGoblin(new Vector3(0,0,5), 0);
			makeGoblin(new Vector3(3,0,0), 0);
			makeGoblin(new Vector3(-3,0,0), 0);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeGoblin(new Vector3(posx, 0, posz), level);
                makeGoblin(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 2) {
			makeGoblin(new Vector3(1,0,2), 2);
			makeGoblin(new Vector3(-1,0,2), 2);
			makeGoblin(new Vector3(-3,0,2), 1);
			makeGoblin(new Vector3(3,0,2), 1);
			makeGoblin(new Vector3(0,0,5), 0);
			makeGoblin(new Vector3(0,0,-1), 0);
			// Sky formations start from SkyBornpoint lowered by 2. The first enemy keeps the spawn
			// point's x, and later assignments overwrite x on the same vector.
			Vector3 t = SkyBornpoint.position;
			t.y -= 2.0f;
			makeSkyEnemy(t, 0);
			t.x = 3.0f;
			makeSkyEnemy(t, 0);
			t.x = -3.0f;
			makeSkyEnemy(t, 0);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeGoblin(new Vector3(posx, 0, posz), level);
                makeGoblin(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 3) {
			makeCyclop(new Vector3(0,0,2), 0);
			makeGoblin(new Vector3(1,0,0), 0);
			makeGoblin(new Vector3(-1,0,0), 0);
			makeGoblin(new Vector3(-3,0,2), 1);
			makeGoblin(new Vector3(3,0,2), 2);
			Vector3 t = SkyBornpoint.position;
			t.y -= 2.0f;
			t.x = 1.0f;
			makeSkyEnemy(t, 0);
			t.x = -1.0f;
			makeSkyEnemy(t, 0);
			t.x = 2.0f;
			makeSkyEnemy(t, 1);
			t.x = -2.0f;
			makeSkyEnemy(t, 1);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeCyclop(new Vector3(posx, 0, posz), level);
                makeCyclop(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 4) {
			makeMiniGolem(new Vector3(0,0,2), 0);
			makeMiniGolem(new Vector3(1,0,1), 0);
			makeMiniGolem(new Vector3(-1,0,1), 0);
			makeMiniGolem(new Vector3(2,0,4), 0);
			makeMiniGolem(new Vector3(-2,0,4), 0);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeMiniGolem(new Vector3(posx, 0, posz), level);
                makeMiniGolem(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 5) {
			makeCyclop(new Vector3(3,0,3), 0);
			makeCyclop(new Vector3(-3,0,3), 0);
			makeCyclop(new Vector3(0,0,0), 0);
			makeCyclop(new Vector3(0,0,5), 1);
			Vector3 t = SkyBornpoint.position;
			t.y -= 2.0f;
			makeSkyEnemy(t, 1);
			t.x = 1.0f;
			makeSkyEnemy(t, 1);
			t.x = -1.0f;
			makeSkyEnemy(t, 1);
			t.x = 2.0f;
			// The +2 on z carries over to the remaining sky enemies of this formation because t is
			// reused.
			t.z += 2;
			makeSkyEnemy(t, 1);
			t.x = -2.0f;
			makeSkyEnemy(t, 1);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeCyclop(new Vector3(posx, 0, posz), level);
                makeCyclop(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 6) {
			// Goblin Cyclop MiniGolem
			makeGoblin(new Vector3(1,0,2), 2);
			makeGoblin(new Vector3(-1,0,2), 2);
			makeGoblin(new Vector3(-3,0,2), 2);
			makeGoblin(new Vector3(3,0,2), 2);
			makeGoblin(new Vector3(0,0,5), 2);
			makeCyclop(new Vector3(0,0,0), 2);
			makeMiniGolem(new Vector3(0,0,6), 1);
			makeMiniGolem(new Vector3(2,0,5), 1);
			makeMiniGolem(new Vector3(-2,0,5), 1);
			makeMiniGolem(new Vector3(3,0,8), 1);
			makeMiniGolem(new Vector3(-3,0,8), 1);
			Vector3 t = SkyBornpoint.position;
			t.y -= 2.0f;
			makeSkyEnemy(t, 1);
			t.x = 1.0f;
			makeSkyEnemy(t, 1);
			t.x = -1.0f;
			makeSkyEnemy(t, 1);
			t.x = 2.0f;
			t.z += 2;
			makeSkyEnemy(t, 1);
			t.x = -2.0f;
			makeSkyEnemy(t, 1);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeMiniGolem(new Vector3(posx, 0, posz), level);
                makeMiniGolem(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 7) {
			// Goblin Cyclop MiniGolem
			makeGoblin(new Vector3(1,0,6), 2);
			makeGoblin(new Vector3(-1,0,6), 2);
			makeGoblin(new Vector3(-3,0,2), 2);
			makeGoblin(new Vector3(3,0,2), 2);
			makeGoblin(new Vector3(0,0,5), 2);
			makeMiniGolem(new Vector3(0,0,3), 2);
			makeMiniGolem(new Vector3(2,0,2), 2);
			makeMiniGolem(new Vector3(-2,0,2), 2);
			makeMiniGolem(new Vector3(3,0,8), 2);
			makeMiniGolem(new Vector3(-3,0,8), 2);
			Vector3 t = SkyBornpoint.position;
			t.y -= 2.0f;
			makeSkyEnemy(t, 2);
			t.x = 1.0f;
			makeSkyEnemy(t, 2);
			t.x = -1.0f;
			makeSkyEnemy(t, 2);
			t.x = 2.0f;
			t.z += 2;
			makeSkyEnemy(t, 2);
			t.x = -2.0f;
			makeSkyEnemy(t, 2);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
                float posz = UnityEngine.Random.Range(0, 8);
                int level = UnityEngine.Random.Range(0, 3);
                makeMiniGolem(new Vector3(posx, 0, posz), level);
                makeMiniGolem(new Vector3(-posx, 0, posz), level);
            }
		}
		if (AppManager.GameLevel == 8) {
			// Goblin Cyclop MiniGolem
			makeGoblin(new Vector3(0,0,2), 2);
			makeGoblin(new Vector3(1,0,3), 2);
			makeGoblin(new Vector3(-1,0,3), 2);
			makeGoblin(new Vector3(3,0,4), 2);
			makeGoblin(new Vector3(-3,0,4), 2);
			makeGoblin(new Vector3(0,0,8), 2);
			makeGoblin(new Vector3(2,0,8), 2);
			makeGoblin(new Vector3(-2,0,8), 2);
			makeGoblin(new Vector3(6,0,8), 2);
			makeGoblin(new Vector3(-6,0,8), 2);
			makeCyclop(new Vector3(1,0,6), 2);
			makeCyclop(new Vector3(-1,0,6), 2);
			makeCyclop(new Vector3(-3,0,2), 2);
			makeCyclop(new Vector3(3,0,2), 2);
			makeCyclop(new Vector3(0,0,5), 2);
			makeMiniGolem(new Vector3(0,0,5), 2);
			makeMiniGolem(new Vector3(2,0,5), 2);
			makeMiniGolem(new Vector3(-2,0,5), 2);
			makeMiniGolem(new Vector3(3,0,8), 2);
			makeMiniGolem(new Vector3(-3,0,8), 2);
			Vector3 t = SkyBornpoint.position;
			t.y -= 2.0f;
			makeSkyEnemy(t, 2);
			t.x = 1.0f;
			makeSkyEnemy(t, 2);
			t.x = -1.0f;
			makeSkyEnemy(t, 2);
			t.x = 2.0f;
			t.z += 2;
			makeSkyEnemy(t, 2);
			t.x = -2.0f;
			makeSkyEnemy(t, 2);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i = 0; i < Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6 * Round / 2);
				// The level 8 extras are sky enemies 2 units below spawn height, at z from 5 to 9.
				float posz = UnityEngine.Random.Range(0, 5);
				int level = UnityEngine.Random.Range(0, 3);
				Vector3 p = SkyBornpoint.position;
                makeSkyEnemy(new Vector3(posx, p.y - 2.0f, 5.0f + posz), level);
                makeSkyEnemy(new Vector3(-posx, p.y - 2.0f, 5.0f + posz), level);
            }
		}
		if (AppManager.GameLevel == 9) {
			// Adds the BossEnemy prefab at its fixed point, with guards of mini golems around it.
			makeBossEnemy();
			makeMiniGolem(new Vector3(0,0,15), 2);
			makeMiniGolem(new Vector3(7,0,15), 2);
			makeMiniGolem(new Vector3(-7,0,15), 2);
			makeMiniGolem(new Vector3(5,0,18), 2);
			makeMiniGolem(new Vector3(-5,0,18), 2);
			makeMiniGolem(new Vector3(1,0,12), 0);
			makeMiniGolem(new Vector3(-1,0,12), 0);
			makeMiniGolem(new Vector3(2,0,15), 0);
			makeMiniGolem(new Vector3(-2,0,15), 0);
			makeMiniGolem(new Vector3(0,0,11), 0);
			makeMiniGolem(new Vector3(4,0,15), 1);
			makeMiniGolem(new Vector3(-4,0,15), 1);
			makeMiniGolem(new Vector3(8,0,15), 1);
			makeMiniGolem(new Vector3(-8,0,18), 1);
			makeMiniGolem(new Vector3(0,0,18), 1);

            int Round = AppManager.GameRound;
            if (Round > MaxRoundBossLevel)
            {
                Round = MaxRoundBossLevel;
            }
            for (int i=0; i<Round; i++)
            {
                float posx = UnityEngine.Random.Range(1.0f, 6*Round/2);
                // z from 5 to 11, shifted by 5, gives sky enemies at z from 10 to 16.
                float posz = UnityEngine.Random.Range(5, 12);
                int level = UnityEngine.Random.Range(0, 3);
				Vector3 p = SkyBornpoint.position;
                makeSkyEnemy(new Vector3(posx, p.y - 2.0f, 5.0f + posz), level);
                makeSkyEnemy(new Vector3(-posx, p.y - 2.0f, 5.0f + posz), level);

                // The goblin range starts at 0, so a mirrored pair can stand almost on top of each
                // other at x = 0. These goblins get level 3.
                posx = UnityEngine.Random.Range(0.0f, 6*Round/2);
                posz = UnityEngine.Random.Range(5, 12);
                makeGoblin(new Vector3(posx, 0, posz), 3);
                makeGoblin(new Vector3(-posx, 0, posz), 3);
            }
		}
	}


	/// <summary>
	/// Spawns at most once per interval of 240/EnemyMakeSpeed frames, using integer division: speed
	/// 6 gives every 40th frame and speed 13 every 18th.
	/// </summary>
	private void makeNormalPhaseEnemy() {
		if (Time.frameCount % (240 / EnemyMakeSpeed) == 0) {
			int[] EnemyRatios = NormalPhaseEnemyMakeList[AppManager.GameLevel];
			// Example for row 3 {30,50,65,0,0,0,85,100}: a draw of 60 passes 30 and 50 and stops
			// at 65, column 2, a goblin at level 2; a draw of 90 stops at column 7, a sky enemy at
			// level 1.
			int rand = UnityEngine.Random.Range(1, 100);
			for (int i=0; i<EnemyRatios.Length; i++) {
				if (EnemyRatios[i] == 0) {
					continue;
				}
				else {
					if (EnemyRatios[i] >= 1 && rand <= EnemyRatios[i]) {
						MakeEnemyDelegateList[i].Invoke(i % 3);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks a random level from 0 to 2.
	/// </summary>
	private void makeGoblin(Vector3 pos) {
		int enemyLevel = UnityEngine.Random.Range(0, 3);
		makeGoblin(pos, enemyLevel);
	}

	/// <summary>
	/// All ground spawns face 180 degrees about y. The level is sent with SendMessage, which
	/// requires a receiver on the prefab by default.
	/// </summary>
	private void makeGoblin(Vector3 pos, int i){
		GameObject go = (GameObject)Instantiate(GroundEnemy1, pos , Quaternion.Euler(0.0f,180.0f,0.0f));
		go.SendMessage("setEnemyLevel", (EnemyLevel)i);
	}
	
	private void makeGoblin(int i) {
		// The int overload gives 0 to 269, so the angle is -135 to 134 degrees. The spawn lies 10
		// units from Bornpoint1 on the xz plane: 0 degrees is straight along +z and 90 degrees is
		// +10 on x, so the sector toward -z is left out.
		float rand = UnityEngine.Random.Range(0, 270);
		rand = rand - 135;
		float pointx = Bornpoint1.position.x + 10 * Mathf.Sin(rand * Mathf.Deg2Rad);
		float pointz = Bornpoint1.position.z + 10 * Mathf.Cos(rand * Mathf.Deg2Rad);
		
		// Spawn height differs by type: -0.9 for goblins and mini golems, -1.1 for cyclops.
		Vector3 pos = new Vector3(pointx, -0.9f, pointz);
		makeGoblin(pos, i);
	}

	private void makeCyclop(Vector3 pos){
		int enemyLevel = UnityEngine.Random.Range(0, 3);
		makeCyclop(pos, enemyLevel);
	}

	private void makeCyclop(int i){
		float rand = UnityEngine.Random.Range(0, 270);
		rand = rand - 135;
		float pointx = Bornpoint1.position.x + 10 * Mathf.Sin(rand * Mathf.Deg2Rad);
		float pointz = Bornpoint1.position.z + 10 * Mathf.Cos(rand * Mathf.Deg2Rad);
		
		Vector3 pos = new Vector3(pointx, -1.1f, pointz);
		makeCyclop(pos, i);
	}

	private void makeCyclop(Vector3 pos, int i){
		GameObject go = (GameObject)Instantiate(GroundEnemy2, pos , Quaternion.Euler(0.0f,180.0f,0.0f));
		go.SendMessage("setEnemyLevel", (EnemyLevel)i);
	}

	private void makeMiniGolem(int i) {
		float rand = UnityEngine.Random.Range(0, 270);
		rand = rand - 135;
		float pointx = Bornpoint1.position.x + 10 * Mathf.Sin(rand * Mathf.Deg2Rad);
		float pointz = Bornpoint1.position.z + 10 * Mathf.Cos(rand * Mathf.Deg2Rad);
		
		Vector3 pos = new Vector3(pointx, -0.9f, pointz);
		makeMiniGolem(pos, i);
	}

	private void makeMiniGolem(Vector3 pos) {
		int enemyLevel = UnityEngine.Random.Range(0,3);
		makeMiniGolem(pos, enemyLevel);
	}

	private void makeMiniGolem(Vector3 pos, int i) {
		GameObject go = (GameObject)Instantiate(GroundEnemy3, pos , Quaternion.Euler(0.0f,180.0f,0.0f));
		go.SendMessage("setEnemyLevel", (EnemyLevel)i);
	}

	/// <summary>
	/// Always spawns a goblin at a random level, 5 units below ground on the same arc; separate
	/// draws add a cyclop with 10% chance and a mini golem with 10% chance at the same point.
	/// </summary>
	private void makeGroundEnemy() {
		float range2 = UnityEngine.Random.Range(0.0f, 3.0f);
		float range3 = UnityEngine.Random.Range(0.0f, 3.0f);

		float rand = UnityEngine.Random.Range(0, 270);
		rand = rand - 135;
		float pointx = Bornpoint1.position.x + 10 * Mathf.Sin(rand * Mathf.Deg2Rad);
		float pointz = Bornpoint1.position.z + 10 * Mathf.Cos(rand * Mathf.Deg2Rad);
		
		Vector3 pos = new Vector3(pointx, - 5.0f, pointz);

		makeGoblin(pos);
		if(UnityEngine.Random.value < 0.1) {
			makeCyclop(pos);
		}
		if(UnityEngine.Random.value > 0.9) {
			makeMiniGolem(pos);
		}
	}
	
	private void makeItemCarryEnemy(ItemType i) {
		Vector3 pos = ItemCarryBornPoint.position;
		// Half the time the spawn point is mirrored across x = 0.
		if (UnityEngine.Random.value < 0.5f) {
			pos.x *= -1;
		}
		GameObject go = (GameObject)Instantiate(ItemCarryEnemy, pos , Quaternion.Euler(Vector3.zero));
		go.SendMessage("SetItemType", i);
	}
	
	private void makeItemCarryEnemy() {
		Vector3 pos = ItemCarryBornPoint.position;
		if (UnityEngine.Random.value < 0.5f) {
			pos.x *= -1;
		}
		GameObject go = (GameObject)Instantiate(ItemCarryEnemy, pos , Quaternion.Euler(Vector3.zero));
		// Random item type 0 to 2.
		int t = UnityEngine.Random.Range(0,3);
		go.SendMessage("SetItemType", (ItemType)t);
	}

	private void makeSkyEnemy(Vector3 pos, int i) {
		GameObject go = (GameObject)Instantiate(SkyEnemy, pos , Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f)));
		go.SendMessage("setEnemyLevel", (EnemyLevel)i);
	}

	private void makeSkyEnemy(int i) {
		// Random point inside the sphere, flattened to the spawn height. Points behind the centre
		// are moved ahead by 0 to the radius, so z is never below the centre.
		Vector3 pos = SkyBornpoint.position + UnityEngine.Random.insideUnitSphere * skybornpointsize;
		pos.y = SkyBornpoint.position.y;
		if (pos.z < SkyBornpoint.position.z) {
			pos.z = SkyBornpoint.position.z + UnityEngine.Random.Range(0,skybornpointsize);
		}
		
		makeSkyEnemy(pos, i);
	}

	private void makeSkyEnemy() {
		Vector3 pos = SkyBornpoint.position + UnityEngine.Random.insideUnitSphere * skybornpointsize;
		pos.y = SkyBornpoint.position.y;
		if (pos.z < SkyBornpoint.position.z) {
			pos.z = SkyBornpoint.position.z + UnityEngine.Random.Range(0,skybornpointsize);
		}
		
		// No level is sent here, and rotation is identity rather than 180 degrees.
		GameObject go = (GameObject)Instantiate(SkyEnemy, pos , Quaternion.Euler(Vector3.zero));
	}
	
	private void makeRareEnemy(int i) {
		Vector3 pos = ItemCarryBornPoint.position;
		// Fixed height 0.88, facing 90 degrees about y, on the item carrier's side, mirrored half
		// the time.
		pos.y = 0.88f;
		if (UnityEngine.Random.value < 0.5f) {
			pos.x *= -1;
		}
		GameObject go = (GameObject)Instantiate(RareEnemy, pos , Quaternion.Euler(0, 90, 0));
		go.SendMessage("setEnemyLevel", (EnemyLevel)i);
	}
	
	private void makeRareEnemy() {
		Vector3 pos = ItemCarryBornPoint.position;
		pos.y = 0.88f;
		if (UnityEngine.Random.value < 0.5f) {
			pos.x *= -1;
		}
		GameObject go = (GameObject)Instantiate(RareEnemy, pos , Quaternion.Euler(0,90,0));
	}

	private void makeBossEnemy() {
		// The boss starts below ground at (0,-5,15) with a random level from 0 to 2.
		GameObject go = (GameObject)Instantiate(BossEnemy, new Vector3(0,-5,15) , Quaternion.Euler(0.0f,180.0f,0.0f));
		int enemyLevel = UnityEngine.Random.Range(0,3);
		go.SendMessage("setEnemyLevel", (EnemyLevel)enemyLevel);
	}
	
	/// <summary>
	/// Starts normal music and schedules BossflagEnable, so each normal phase lasts 15 seconds of
	/// myTime.
	/// </summary>
	public void GameStart() {
		Debug.Log("BGM Normal Start");
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayBGM(0);

		GameLevelUpdateAfterSec(15);
	}
	
	public void StageContinue() {
		// Removes every enemy, item carrier and Boss object, then clears all myTime events, which
		// cancels a pending BossflagEnable or makeBoss before the phase is restarted.
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject[] itemcarry = GameObject.FindGameObjectsWithTag("ItemCarryEnemy");
		GameObject b = GameObject.FindGameObjectWithTag("Boss");
		foreach (GameObject go in enemys) {
			Destroy(go);
		}
		foreach (GameObject go in itemcarry) {
			Destroy(go);
		}
		if (b != null) {
			Destroy(b);
		}
		myTime.TimeEventsClear();
		// During the normal phase, a fresh 15-second phase starts.
		if(Bossflag == false){
			CautionPanelflag = false;
			resetBossflag();
			GameLevelUpdateAfterSec(15);
			Debug.Log("Continue Normal Phase");
		}

		else if (Bossflag == true && BossMakeflag == false && !CautionPanelflag) {
			GameLevelUpdateAfterSec(15);
			resetBossflag();
			Debug.Log("Continue Normal Phase");
		}

		else if (Bossflag == true && BossMakeflag == true) {
			BossMakeflag = false;
			CautionPanelflag = false;
			Bossflag = true;
			Debug.Log("Continue Boss Phase");
		}
	}

	public void GameOver() {
		am.ads.ShowAdMobInterstitial();	
	}

	public void SetScore(int point) {
		// Points are tripled while ScoreUp is positive: 100 becomes 300.
		if (playerStatus.ScoreUp > 0) {
			point *= 3;
		}
		AppManager.Instance.GameScore += point;
		BroadcastMessage("SetScoreText", AppManager.Instance.GameScore);
	}

	public void SetEnemyMakeSpeed(int n) {
		EnemyMakeSpeed = n;
	}

	
	/*
	 * GoogleMobileAd 
	 * UnityAd 
	 * **/

	private void CallbackWebConfigLoaded ()
	{
		Debug.Log("CallbackWebConfigLoaded (GameController)");
		// Ads are shown only while the session is loading, ready or playing, not after pause or
		// exit. This is also the only place isAdMobInterstitial is set.
		if(am.gamestate == AppManager.GameState.GameLoading
		   || am.gamestate == AppManager.GameState.GameReady 
		   || am.gamestate == AppManager.GameState.Playing){
			am.ads.ShowAdsGame();
			
			if(am.ads.IsHitGameEndInterstitialDisplay()){
				isHitInterstitialAd = true;
				isAdMobInterstitial = am.ads.IsAdMobInterstitial();
				if(isAdMobInterstitial){
					am.ads.RequestAdMobInterstitial();
				} 
			}
		}
	}
	
	IEnumerator WaitReady (float waitTime){
		// Holds GameReady for waitTime seconds of scaled time, then switches to Playing.
		am.gamestate = AppManager.GameState.GameReady;
		yield return new WaitForSeconds (waitTime);
		am.gamestate = AppManager.GameState.Playing;
	}
	
	
	private void ShowGameOver ()
	{
		am.ads.ShowAdsEnd();
		// The interstitial is shown 0.3 seconds later in scaled time, so it waits while timeScale
		// is 0.
		if(isHitInterstitialAd){
			StartCoroutine(ShowGameEndInterstitialAd(0.3f));
		}
	}
	
	IEnumerator ShowGameEndInterstitialAd (float waitTime){
		yield return new WaitForSeconds (waitTime);
		if(isAdMobInterstitial){
			am.ads.ShowAdMobInterstitial();
		}else{
			am.ads.ShowUnityAdNonRewarded();
		}
	}

	public void OnClickPushButton()
	{
	}

	public void OnClickPause()
	{
		// Stops scaled time and WaitForSeconds; the previous state, such as Playing, is kept for
		// OnClickResume.
		Time.timeScale = 0.0f;
		gamestateBeforPause = am.gamestate;
		am.gamestate = AppManager.GameState.Pause;
		am.ads.ShowAdsPause();
	}

	public void OnClickResume()
	{
		Time.timeScale = 1.0f;
		am.gamestate = gamestateBeforPause;
		am.ads.ShowAdsGame();
	}

	public void OnClickExit()
	{
		// timeScale persists across scene loads, so it is restored before the title scene loads.
		Time.timeScale = 1.0f;
		am.gamestate = AppManager.GameState.Select;
		Application.LoadLevel("Title");
	}

	public void OnClickRetry()
	{
		Application.LoadLevel("GameScene");
	}
}
