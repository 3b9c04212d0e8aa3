using UnityEngine;
using System.Collections;

/// <summary>
/// Per-run score, wave and coin tracking; coins are also added to persistent money.
/// </summary>
public class GameManager : MonoBehaviour {

	public int Score;
	public int Wave;
	public int Coin;
	
	public int EnemysCount;
	
	public WaveManager waveManager;
	
	public Status player;

	GameController GC;
	
	bool playing;
	
	public bool winLevel;
	public bool winMission;
	
	void Awake()
	{
		if(!GC)
		{GC = Singleton<GameController>.Instance;}
	}
	
	void Start()
	{
	playing = true;
	
	Score = 0;
	Wave = 1;
	}

	public void AddScore(int score)
	{
		Score += score;
	}
	
	/// <summary>
	/// Saves on every pickup so collected money survives a quit in mid-run.
	/// </summary>
	public void AddCoin(int coin)
	{
		Coin += coin;
		GC.money+=coin;
		GC.SaveData();
	}
	
	void Update()
	{
		if(waveManager)
		{
		Wave = waveManager.WaveNum;
		EnemysCount = waveManager.NumEnemyInWaveMax;
			
			// Latches the win once; playing stays false afterwards, so later changes to
			// waveManager.winLevel are ignored.
			if(waveManager.winLevel && playing)
			{
					winLevel = waveManager.winLevel;
					playing = false;
			}
		}
		
		if(playing)
		{
			if(player && player.hp <= 0)
			{
				playing = false;
				StartCoroutine(End());
			}
			
		}
		else
		{
			if(winLevel)
			{
				// Runs every frame after a win, marking the selected level won and re-checking
				// whether the whole mission is won.
				GC.level[GC.selLevel].win = true;
				winMission = GC.CheckWinMission();
			}
		}
		
	
	}
	
	/// <summary>
	/// Fades to black, waits 4 seconds, then loads the End scene, keeping this object so the End
	/// scene's FinalScoreMenu can read the run's score and wave.
	/// </summary>
	IEnumerator End()
	{
		GetComponent<Fadein>().FadeOut();
		yield return new WaitForSeconds(4);
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel("End");
		GetComponent<Fadein>().FadeIn();
	}
}
