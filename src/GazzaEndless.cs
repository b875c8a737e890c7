using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one run: animation, score, levels, pause menu, achievements and death. Its statics
/// outlive scene loads, so Start resets the per-run ones.
/// </summary>
public class GazzaEndless : MonoBehaviour {
	
	//Set scripts (bools) to hold whether Gazza is dead or not etc
	public static bool bGazzaIsDead = false;
	public static bool bGameIsInPlay = false;
	public static bool bGameIsPaused = false;
	public static int  iHighScore = 0;
	public static int  iTotalMetresRun = 0;
	public static int  iTotalGamesPlayed = 0;
	
	public float fAnimationSpeed = 0.05f;	//speed that frames switch when animating
	
	public static int iScore = 0;
	public static int iCurrentLevel = 1;
	private int		iMaxLevel = 10;
	
	public Light DirectionalLight;
	
	public AudioClip AchievementDing;
	
	//Declare local variables
	private int iScoreIncrement = 1;
	private bool bGameIsOver = false;
	
	private bool bStartSeqActive = true;

	private bool bPlaySound = true;
	private bool bGameOverVoiceEnabled = true;
	
	private float fTowerSpeedIncrement = 0.5f;
	
	//bg colours & fade speed
	private Color ColourOrange = new Color(1f,0.6f,0.3f);	//Start orange
	private Color ColourRed = new Color(1f,0f,0f);	//Red
	private Color ColourBlue = new Color(0f,0f,1f);		//Blue
	private Color ColourBlack = new Color(0f,0f,0f);		//Black (& backrgound of dead texture)
	private float fColorFadeSpeed = 1.0f;
	
	private float fWaitBeforeLoadMenu = 7f;
	
	private bool bMaxLevelReached = false;
	private bool bAchievementUnlocked = false;
	
	//Achievements
	public static bool bISeeRed = false;
	public static bool bIFeelBlue = false;
	public static bool bIntoTheDarkness = false;
	public static bool bOutForAJog = false;
	public static bool bTrackStar = false;
	public static bool bMarathonMan= false;
	public static bool bCenturion = false;
	public static bool bDetermination = false;
	public static bool bHumpty = false;
	public static bool bSuperGaz = false;
	
	//Public game objects etc
	public GameObject Tower;
	public GameObject Sprite;
	
	//Player textures etc
	public Texture2D Gazza01;
	public Texture2D Gazza02;
	public Texture2D Gazza03;
	public Texture2D Gazza04;
	public Texture2D Gazza05;
	public Texture2D Gazza06;
	public Texture2D GazzaJumping01; //use this texture when sprite is in air
	public Texture2D GazzaJumping02; //use this texture when sprite is in air
	
	public Vector3 vGazzaStartPosition; //set the starting position for Gazza	

	public GameObject DeadGazza;	//Holds the dead gazza Img

	//GUI Texture's
	public GUITexture Vignette;
	public GUITexture PauseButton;
	
	//GUI Text's
	public GUIText LevelStartMessage; //Text that flashes up on level start
	public GUIText LevelStartMessageShadow; //Text that flashes up on level start
	public string StartMessage;
	
	public GUIText ScoreText;		//text of current score
	public GUIText ScoreTextShadow;
	
	public GUIText HighScoreText; //high score text
	public GUIText HighScoreTextShadow;
	
	public GUIText LevelText;
	public GUIText LevelTextShadow;
	
	public GUIText LevelNumber;
	public GUIText LevelNumberShadow;
	
	public GUIText AchievementUnlocked;
	public GUIText AchievementUnlockedShadow;
	
	public GUIText ContinueButton; //Continue Button in pause menu
	public GUIText QuitButton; //Quit Button in pause menu
	
	public GUIText ContinueButtonShadow; //Continue Button in pause menu
	public GUIText QuitButtonShadow; //Quit Button in pause menu
	
	//SFX
	public AudioClip SFXGameOver;
	public AudioClip SFXGazzaSplat;
	
	public void Awake(){
		PauseButton.gameObject.active = false;

		//animate the sprite, count the metres and level up on a timer
		InvokeRepeating("AnimateGazza", 0f, fAnimationSpeed);
		// 1 m every 0.05 s gives 20 m per second of play, so 400 m per level.
		InvokeRepeating("AddToScore", 0f, 0.05f);
		// The first level-up comes after 20 s, then one every 20 s, so level 10 is reached after
		// 180 s of unpaused play.
		InvokeRepeating("LevelUp", 20f, 20f);
	}

	
	public void OnTriggerEnter(Collider other){
		//if tower or blade, kill gazza
			if((other.gameObject.CompareTag("Platform")) || ((other.gameObject.CompareTag("Sawblade")) && (other.transform.position.y > transform.position.y)))
			{
				KillGazza();
			}
			
	}
	
	public IEnumerator Start () {
	
		//Initialise local variables & player prefs
		Screen.showCursor = false;
		
		//Achievement unlocked text isn't displayed
		AchievementUnlocked.active = false;
		AchievementUnlockedShadow.active = false;
		
		// Loaded before this game is counted, so the saved total is incremented rather than
		// overwritten.
		LoadPlayerPrefs();

		bGazzaIsDead = false;
		bGameIsInPlay = false;	
		LevelStartMessage.text = StartMessage;
		LevelStartMessageShadow.text = StartMessage;

		vGazzaStartPosition = new Vector3(0f, -90.0f, -5.5f);
		
		//Sets the scores etc	
		SetGUI();

		//sets the inital texture
		Sprite.renderer.material.mainTexture = Gazza01;
		
		//Resets score to 0 and sets the level back to 1
		iScore = 0;
		iCurrentLevel = 1;

		MoveTowerTexture.fScrollSpeed = 3f;		//How quickly the tower moves on first level		
			
		bGameIsInPlay = true;	//sets game at in play
		
		iTotalGamesPlayed++;
		PlayerPrefs.SetInt("Total Games Played", iTotalGamesPlayed);//Set's games played equal to this
		
		// This is scaled time, so pausing during the intro holds the start message.
		yield return new WaitForSeconds(3f); //wait till text has flashed
		LevelStartMessage.enabled = false;
		LevelStartMessageShadow.enabled = false;
		bStartSeqActive = false;
	
	}
	
	public void Update () {
		
		foreach(Touch t in Input.touches){
			// GameOver destroys the pause button, and touches still come while the menu loads.
			if(PauseButton && PauseButton.HitTest(t.position)){
				if(t.phase == TouchPhase.Began){
				Pause();
				}
			}
			
			if(QuitButton.HitTest(t.position)){
				// timeScale persists across scene loads, so it is restored before leaving or the
				// title screen would stay frozen.
				if (t.phase == TouchPhase.Began && bGameIsPaused) {
					MainMenu.g_eMenuState = MenuState.Title;
					bGameIsPaused = false;
					Time.timeScale = 1f;
					Application.LoadLevel("TitleScreen");
				}
			}
			
			// Pause toggles, so Continue only calls it while paused, to resume.
			if(ContinueButton.HitTest(t.position)){
				if(t.phase == TouchPhase.Began && bGameIsPaused){
				Pause();
				}
			}
			

		}//end touches 
			
		if(QuitButton.HitTest(Input.mousePosition))
			if(Input.GetMouseButtonDown(0))
			{
				if(bGameIsPaused)
				{
					MainMenu.g_eMenuState = MenuState.Title;
					bGameIsPaused = false;
					Time.timeScale = 1f;
					Application.LoadLevel("TitleScreen");
				}
			}
			
		if(ContinueButton.HitTest(Input.mousePosition))
			if(Input.GetMouseButtonDown(0))
				if(bGameIsPaused)	
					Pause();
			
		//while gazza is alive / game is paused
		if(bGameIsInPlay){

			// This block still runs while paused, since pausing leaves bGameIsInPlay true. That is
			// what lets space resume.
			UpdateLevel();
			ChangeBGColour();
			UpdateScore();
			
			//allows you to pause game with spacebar
			if(Input.GetKeyDown("space"))
				Pause();

			UpdateAchievements();
		}
	
	}
	
	/// <summary>
	/// Cycles Gazza01 to Gazza06 and back. Any other texture restarts at Gazza01. At 0.05 s per
	/// frame a full cycle takes 0.3 s.
	/// </summary>
	public void AnimateGazza(){
		//while Gazza alive
		if(bGameIsInPlay && !bGazzaIsDead)
			
		//if current texture == to texture sequence position
			
			if(Sprite.renderer.material.mainTexture == Gazza01)
				Sprite.renderer.material.mainTexture = Gazza02;
			
			else if(Sprite.renderer.material.mainTexture == Gazza02)
				Sprite.renderer.material.mainTexture = Gazza03;
			
			else if(Sprite.renderer.material.mainTexture == Gazza03)
				Sprite.renderer.material.mainTexture = Gazza04;
			
			else if(Sprite.renderer.material.mainTexture == Gazza04)
				Sprite.renderer.material.mainTexture = Gazza05;
			
			else if(Sprite.renderer.material.mainTexture == Gazza05)
				Sprite.renderer.material.mainTexture = Gazza06;
			
			else if(Sprite.renderer.material.mainTexture == Gazza06)
				Sprite.renderer.material.mainTexture = Gazza01;
			
			else
				Sprite.renderer.material.mainTexture = Gazza01;	//set to base img if none
		

	}
	
	
	
	public void AddToScore(){
		if(bGameIsInPlay)
		{
			//increase score & total metres
			iScore += iScoreIncrement;
			iTotalMetresRun += iScoreIncrement;
			// Written every tick, but flushed explicitly only by PlayerPrefs.Save in GameOver.
			PlayerPrefs.SetInt("Total Metres Run", iTotalMetresRun); //update total metres run
		}
	}
	
	public void UpdateLevel(){
		LevelNumber.text = iCurrentLevel.ToString();
		LevelNumberShadow.text = iCurrentLevel.ToString();
			
	}
	
	public void UpdateScore(){
		
		//display high score & current score
		ScoreText.text = iScore + "m";
		// The texts are set before the record is raised, so the record display lags the score by
		// one frame.
		ScoreTextShadow.text = iScore + "m";

		HighScoreText.text = "RECORD - " + iHighScore + "m";
		HighScoreTextShadow.text = "RECORD - " + iHighScore + "m";
		
		//if current score is greater than highscore, set highscore to current
		if(iScore > iHighScore)
		{
			iHighScore = iScore;
			PlayerPrefs.SetInt("High Score", iHighScore); //update high score
		}

	}
	
	public void KillGazza(){
		//Set as game over
		bGameIsInPlay = false;	
		bGazzaIsDead = true;
		
		// Dying under 200 m, i.e. within ten seconds of play, unlocks Humpty.
		if(iScore < 200)
		{
			if(!bHumpty)
			{
				PlayerPrefs.SetInt("Humpty", 1);
				StartCoroutine(FlashText());
				if(MainMenu.bSoundEnabled)
					audio.PlayOneShot(AchievementDing);
				bHumpty = true;	
			}
		}

		StartCoroutine(GameOver());
	}
	
	public IEnumerator GameOver() {
	
		//save score
		PlayerPrefs.Save();
		
		
		//destroy tower & GUI
		Destroy(Tower);
		// Removes the tower, the player and the in-game GUI so only the falling dead image shows
		// on black.
		Destroy(Sprite);
		Destroy(Vignette);
		Destroy(PauseButton);
		Destroy(HighScoreText);
		Destroy(HighScoreTextShadow);
		Destroy(LevelText);
		Destroy(LevelTextShadow);
		Destroy(LevelNumber);
		Destroy(LevelNumberShadow);
		Destroy(ScoreText);
		Destroy(ScoreTextShadow);
		Destroy(LevelStartMessage);
		Destroy(LevelStartMessageShadow);
		
		//set background colour black
		Camera.main.backgroundColor = Color.black;

		//show dead gazza sprite
		DeadGazza.active = true;
		
		yield return new WaitForSeconds(fWaitBeforeLoadMenu); //wait few seconds
		bGameIsOver = true;	
		
		//goto title screen
		MainMenu.g_eMenuState = MenuState.Results;
		// The state is set before loading so the title scene opens on results. The load waits 7 s
		// of scaled time.
		Application.LoadLevel("TitleScreen");
		
	}
	
	/// <summary>
	/// The vignette inset is centred and covers the whole screen. The pause button is a square a
	/// tenth of the screen width, e.g. 80 px offset by 80 px at 800 wide. The integer division
	/// truncates.
	/// </summary>
	public void SetGUI(){
		
		//sets vignette to the dimensions of the screen
		Vignette.pixelInset = new Rect(-(Screen.width/2), -(Screen.height/2), Screen.width, Screen.height);
		
		//Sets Pause button size
		PauseButton.pixelInset = new Rect(Screen.width/10, Screen.width/10, Screen.width/10, Screen.width/10);
		
		//sets the results GUI texts
		ContinueButton.enabled = false;
		QuitButton.enabled = false;
		
		ContinueButtonShadow.enabled = false;
		QuitButtonShadow.enabled = false;
		
	}
	
	/// <summary>
	/// Levels 1 to 8 each add 0.5 to the tower speed, from 3 at level 1 to 7 at level 9. The step
	/// from 9 to 10 adds no speed, and past 10 nothing changes.
	/// </summary>
	public void LevelUp(){
		
		if(bGameIsInPlay)
			if(iCurrentLevel < (iMaxLevel - 1))
			{
					//increase scroll speed of tower
					MoveTowerTexture.fScrollSpeed += fTowerSpeedIncrement;
					
					iCurrentLevel ++;
					
					//Level up message
					LevelStartMessage.text = "Level Up!";
					LevelStartMessageShadow.text = "Level Up!";
					
					StartCoroutine(DisplayMessage());
			}
				
			//Not strictly true, but scrolling speed makes gaz unable to move on higher levels, so max is 10
			else if(iCurrentLevel == (iMaxLevel - 1))
			{
					//Level up message
					LevelStartMessage.text = "Max Level!!!";
					LevelStartMessageShadow.text = "Max Level!!!";
					
					iCurrentLevel ++;	

					// The flag keeps the Max Level message to a single showing.
					if(!bMaxLevelReached)
						StartCoroutine(DisplayMessage());
					
					bMaxLevelReached = true;
					
			}
		
	}	
	
	public IEnumerator DisplayMessage(){
		
		LevelStartMessage.enabled = true;
		LevelStartMessageShadow.enabled = true;
		
		yield return new WaitForSeconds(2f);
	
		LevelStartMessage.enabled = false;
		LevelStartMessageShadow.enabled = false;
		
	}
	
	/// <summary>
	/// Toggles pause. timeScale 0 also stalls Invoke timers and WaitForSeconds coroutines. Resuming
	/// hides the shared message text even if a level message was showing.
	/// </summary>
	public void Pause(){
		if(bGameIsPaused)
		{
			//hide cursor
			Screen.showCursor = false;
			
			//play the game
			Time.timeScale = 1;
			bGameIsPaused = false;

			//hide GUI
			ContinueButton.enabled = false;
			QuitButton.enabled = false;
			
			ContinueButtonShadow.enabled = false;
			QuitButtonShadow.enabled = false;
			
			//move GUI back up out of the way
			Vector3 vPos = LevelStartMessage.transform.position;
			vPos.y = 0.5f;
			LevelStartMessage.transform.position = vPos;

			LevelStartMessage.enabled = false;
			LevelStartMessageShadow.enabled = false;
					
		}
		else
		{
			//show cursor
			Screen.showCursor = true;
			
			//pause the game
			Time.timeScale = 0;
			bGameIsPaused = true;

			//bring the GUI into view
			ContinueButton.enabled = true;
			QuitButton.enabled = true;
					
			ContinueButtonShadow.enabled = true;
			QuitButtonShadow.enabled = true;
			
			//Position of game paused text
			Vector3 vPos = LevelStartMessage.transform.position;
			vPos.y = 0.65f;
			LevelStartMessage.transform.position = vPos;

			//set the start message to game paused
			LevelStartMessage.text = "Game Paused";
			LevelStartMessageShadow.text = "Game Paused";

			LevelStartMessage.enabled = true;
			LevelStartMessageShadow.enabled = true;
				
		}
	}
	
	/// <summary>
	/// Only levels 4, 7 and 10 fade the colours, and other levels keep whatever tint was reached.
	/// Lerping by fColorFadeSpeed * deltaTime closes about 1.7% of the gap per frame at 60 fps, so
	/// each fade eases out.
	/// </summary>
	public void ChangeBGColour(){
		switch(iCurrentLevel)
		{
		
		case 4:
			//red
			Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, ColourRed, fColorFadeSpeed * Time.deltaTime);
			DirectionalLight.color = Color.Lerp(DirectionalLight.color, ColourRed, fColorFadeSpeed * Time.deltaTime);
			break;
			
		case 7:
			//blue
			Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, ColourBlue, fColorFadeSpeed * Time.deltaTime);
			DirectionalLight.color = Color.Lerp(DirectionalLight.color, ColourBlue, fColorFadeSpeed * Time.deltaTime);
			break;
			
		case 10:
			//darkness
			Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, ColourBlack, fColorFadeSpeed * Time.deltaTime);
			DirectionalLight.color = Color.Lerp(DirectionalLight.color, ColourBlack, fColorFadeSpeed * Time.deltaTime);
			break;

		}

	}
	
	/// <summary>
	/// Each flag unlocks once and is stored as 1. Marathon Man and Centurion use lifetime metres,
	/// and Super Gaz needs all nine others. Several unlocks in one frame start overlapping flashes.
	/// </summary>
	public void UpdateAchievements(){
		
		//I SEE RED
		if(iCurrentLevel == 4 && !bISeeRed)
		{	
			PlayerPrefs.SetInt("I See Red", 1);
			StartCoroutine(FlashText());
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bISeeRed = true;	
		}
		
		//I FEEL BLUE
		if(iCurrentLevel == 7 && !bIFeelBlue)
		{	
			PlayerPrefs.SetInt("I Feel Blue", 1);
			StartCoroutine(FlashText());	
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bIFeelBlue = true;	
		}
		
		//BLACK, BLACK, NOTHIN' BUT BLACK
		if(iCurrentLevel == 10 && !bIntoTheDarkness)
		{	
			PlayerPrefs.SetInt("Into the Darkness", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bIntoTheDarkness = true;	
		}
		
		//OUT FOR A JOG
		if(iScore >= 1000 && !bOutForAJog)
		{	
			PlayerPrefs.SetInt("Out for a Jog", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
				
			bOutForAJog = true;	
			
		}
		
		//TRACK STAR
		if(iScore >= 5000 && !bTrackStar)
		{	
			PlayerPrefs.SetInt("Track Star", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bTrackStar = true;		
		}				
		
		//MARATHON MAN
		if(iTotalMetresRun >= 42195 && !bMarathonMan)
		{	
			PlayerPrefs.SetInt("Marathon Man", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bMarathonMan = true;		
		}
		
		//CENTURIAN
		if(iTotalMetresRun >= 100000 && !bCenturion)
		{	
			PlayerPrefs.SetInt("Centurion", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bCenturion = true;		
		}		
		
		//DETERMINATION
		if(iTotalGamesPlayed >= 250 && !bDetermination)
		{	
			PlayerPrefs.SetInt("Determination", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bDetermination = true;		
		}		
		
		//SUPER GAZZA
		if(bISeeRed && bIFeelBlue && bIntoTheDarkness && bOutForAJog && bTrackStar && bMarathonMan && bCenturion && bDetermination && bHumpty && !bSuperGaz)
		{
			PlayerPrefs.SetInt("Super Gaz", 1);
			StartCoroutine(FlashText());			
			if(MainMenu.bSoundEnabled)
				audio.PlayOneShot(AchievementDing);
			bSuperGaz = true;	
		}
		
	}
	
	public void LoadPlayerPrefs(){
		//load player highscore, games played
		iHighScore = PlayerPrefs.GetInt("High Score");
		iTotalMetresRun = PlayerPrefs.GetInt("Total Metres Run");
		iTotalGamesPlayed = PlayerPrefs.GetInt("Total Games Played");
		
		//Achievements
		if(PlayerPrefs.GetInt("I See Red") == 1)
			bISeeRed = true;
			
		if(PlayerPrefs.GetInt("I Feel Blue") == 1)
			bIFeelBlue = true;
			
		if(PlayerPrefs.GetInt("Into the Darkness") == 1)
			bIntoTheDarkness = true;

		if(PlayerPrefs.GetInt("Out for a Jog") == 1)
			bOutForAJog = true;
		
		if(PlayerPrefs.GetInt("Track Star") == 1)
			bTrackStar = true;
			
		if(PlayerPrefs.GetInt("Marathon Man") == 1)
			bMarathonMan = true;
			
		if(PlayerPrefs.GetInt("Centurion") == 1)
			bCenturion = true;
			
		if(PlayerPrefs.GetInt("Determination") == 1)
			bDetermination = true;
			
		if(PlayerPrefs.GetInt("Humpty") == 1)
			bHumpty = true;
			
		if(PlayerPrefs.GetInt("Super Gaz") == 1)
			bSuperGaz = true;
	}
	
	/// <summary>
	/// Toggles visibility 8 times, 0.5 s apart, which takes about 4 s. An even count leaves the
	/// text as it started.
	/// </summary>
	public IEnumerator FlashText(){
		bool bTurnOn = true;
		//flash achievement unlocked text on / off 8 times
		for(int i = 0; i < 8; i++)
		{
			if(AchievementUnlocked.active == bTurnOn)
			{
				AchievementUnlocked.active = false;
				AchievementUnlockedShadow.active = false;
			}
				
			else
			{
				AchievementUnlocked.active = true;
				AchievementUnlockedShadow.active = true;
			}
				
			yield return new WaitForSeconds(0.5f);
		}
		
		
	}


}
