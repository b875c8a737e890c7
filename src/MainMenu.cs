/*
 * Runs a menu scene built around one rotating object that turns to show a title face, an options
 * face, a results face and a shared face for credits and achievements. The static g_eMenuState
 * holds the menu state across scene loads. Start reads it once to pick an intro: the logo on first
 * entry, or the results and game-over audio after a run. Update then turns mouse clicks on
 * GUITexture hit areas into state changes, and RotateCube, MoveAchievementText and
 * UpdateButtonTextures redraw from that state every frame. Sound, controls and achievement flags
 * come from PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
   public static int g_iCurrentStage = 1;

   /// <summary>
   /// Static, so the value outlives reloads of this scene. Start treats Idle as the first visit and
   /// shows the logo, and Update moves the state between the other values.
   /// </summary>
   public static MenuState g_eMenuState = MenuState.Idle;

   /// <summary>
   /// Rate factor for Quaternion.Slerp, multiplied by Time.deltaTime. For example, fTime 2 at 60
   /// fps gives t of about 0.033, so each frame covers about 3% of the remaining angle. The
   /// rotation approaches its target smoothly rather than at a fixed speed.
   /// </summary>
   public float fTime;

   /// <summary>
   /// Only the rotations of these transforms are used, as targets for RotateCube. Achievements and
   /// Credits both aim at ControlsRotation.
   /// </summary>
   public Transform OptionsRotation;
   public Transform TitleRotation;
   public Transform ResultsRotation;
   public Transform ControlsRotation;

   /// <summary>
   /// Static so other scripts can read it. LoadPlayerPrefs overwrites it from the "Sound" key on
   /// each Start.
   /// </summary>
   public static bool bSoundEnabled = true;

   public AudioClip WelcomeToBogansRunSpeech;
   public AudioClip GameOverSpeech;
   public AudioClip TitleMusic;
   public AudioClip GameOverMusic;

   public GameObject OptionsMenu;
   public Texture2D OptionsMenuControlsGfx;
   public Texture2D OptionsMenuCreditsGfx;
   public Texture2D OptionsMenuAchievementsGfx;

   public GameObject SoundButton;
   public Texture2D SoundOnTexture;
   public Texture2D SoundOffTexture;

   public GameObject ControlsButton;
   public Texture2D ControlsStandardTexture;
   public Texture2D ControlsReverseTexture;

   /// <summary>
   /// Click areas tested with HitTest in Update. SetButtons sizes them from the screen resolution
   /// at startup.
   /// </summary>
   public GUITexture PlayButtonDetectionArea;
   public GUITexture OptionsButtonDetectionArea;
   public GUITexture BackButtonDetectionArea;
   public GUITexture CreditsButtonDetectionArea;
   public GUITexture AchievementsButtonDetectionArea;
   public GUITexture ControlsButtonDetectionArea;
   public GUITexture SoundButtonDetectionArea;

   public GUIText ScoreResults;
   public GUIText HighScoreResults;
   public GUIText TotalScoreResults;
   public GUIText TotalRunsResults;

   /// <summary>
   /// Achievement labels. LoadPlayerPrefs gives each one the white or grey font, and
   /// MoveAchievementText slides them along X.
   /// </summary>
   public GUIText ISeeRedText;
   public GUIText IFeelBlueText;
   public GUIText IntoTheDarknessText;
   public GUIText OutForAJogText;
   public GUIText TrackStarText;
   public GUIText MarathonManText;
   public GUIText CenturionText;
   public GUIText DeterminationText;
   public GUIText HumptyText;
   public GUIText SuperGazText;

   public GameObject DordelinLogo;

   /// <summary>
   /// GUIText positions are in viewport units, where 0 to 1 spans the screen. The -1.0 rest
   /// position is off-screen to the left, and vTextPosition02 is where the labels stop when shown.
   /// </summary>
   public float vTextPosition01 = -1.0f;
   public float vTextPosition02 = 0.5f;
   public float fTextSpeed = 0.05f;

   public Font GreyFont;
   public Font WhiteFont;

   public GameObject LoadingScreen;

   /// <summary>
   /// Transform.position returns a Vector3 copy, so the changed copy has to be assigned back for
   /// the move to take effect.
   /// </summary>
   static void SetPositionX(Transform target, float x)
   {
      Vector3 position = target.position;
      position.x = x;
      target.position = position;
   }

   /// <summary>
   /// Declared as IEnumerator so Unity runs it as a coroutine and the yields can wait for the logo
   /// and speech. Update keeps running during those waits.
   /// </summary>
   IEnumerator Start ()
   {
      // These font materials are shared assets, so the colours apply to every text that uses them.
      WhiteFont.material.color = Color.white;
      GreyFont.material.color = Color.gray;

      Screen.showCursor = true;

      SetButtons();

      // Parks every achievement label off-screen so it slides in from the left when Achievements
      // opens.
      SetPositionX(ISeeRedText.transform, vTextPosition01);
      SetPositionX(IFeelBlueText.transform, vTextPosition01);
      SetPositionX(IntoTheDarknessText.transform, vTextPosition01);
      SetPositionX(OutForAJogText.transform, vTextPosition01);
      SetPositionX(TrackStarText.transform, vTextPosition01);
      SetPositionX(MarathonManText.transform, vTextPosition01);
      SetPositionX(CenturionText.transform, vTextPosition01);
      SetPositionX(DeterminationText.transform, vTextPosition01);
      SetPositionX(HumptyText.transform, vTextPosition01);
      SetPositionX(SuperGazText.transform, vTextPosition01);

      // Idle happens only before the first Title. While the logo shows, no click branch in Update
      // matches Idle, and RotateCube leaves the rotation alone.
      if(g_eMenuState == MenuState.Idle)
      {
         DordelinLogo.active = true;
         yield return new WaitForSeconds (3.0f);//wait 3 seconds
         DordelinLogo.active = false;
         g_eMenuState = MenuState.Title;
      }
      else
      {
         DordelinLogo.active = false;
      }

       // Hidden here and shown again only when Play is clicked.
       LoadingScreen.active = false;

       // Loaded before any audio plays, so the speech below respects the saved sound setting.
       LoadPlayerPrefs();

       if(g_eMenuState == MenuState.Results)
       {
          // Assigned directly rather than slerped, so the results face is already in place on
          // arrival.
          transform.rotation = ResultsRotation.rotation;
          DisplayResults();
          audio.clip = GameOverSpeech;
          if(bSoundEnabled) audio.Play();
          // The wait happens even when sound is off, so the music clip is always swapped in
          // afterwards.
          yield return new WaitForSeconds (GameOverSpeech.length + 0.5f);
          audio.clip = GameOverMusic;
       }
       else if(g_eMenuState == MenuState.Title)
       {
          // Disables the GUIText components, whereas the Results branches toggle the GameObjects'
          // active flag.
          this.ScoreResults.enabled = false;
          this.HighScoreResults.enabled = false;
          this.TotalScoreResults.enabled = false;
          this.TotalRunsResults.enabled = false;

          audio.clip = WelcomeToBogansRunSpeech;
          if(bSoundEnabled) audio.Play();
          yield return new WaitForSeconds (WelcomeToBogansRunSpeech.length + 0.5f);
          audio.clip = TitleMusic;
       }

       // Looping is on, so the title or game-over music repeats while the menu stays open. The
       // Play call below restarts the source with the music clip.
       audio.loop = true;
       if(bSoundEnabled) audio.Play();
   }

   void  Update ()
   {
      // Escape and Return are checked in every state. Return loads the level without showing
      // LoadingScreen.
      if (Input.GetKeyDown("escape"))
      {
         Application.Quit();
      }

      if(Input.GetKeyDown("return"))
      {
         Application.LoadLevel("EndlessLevel");
      }

      // The else-if chain handles at most one click per frame. Every branch also checks the state,
      // so one hit area such as the Back area means different things on different faces.
      if((PlayButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0)) && g_eMenuState == MenuState.Title)
      {
         // The loading screen is shown before the load starts.
         LoadingScreen.active = true;
         Application.LoadLevel("EndlessLevel");
      }
      else if((OptionsButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0)) && g_eMenuState == MenuState.Title)
      {
         g_eMenuState = MenuState.Options;
      }
      else if((BackButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0)) && g_eMenuState == MenuState.Options)
      {
         g_eMenuState = MenuState.Title;
         // PlayerPrefs are saved only when leaving Options by Back; the sound and controls toggles
         // only call SetInt.
         PlayerPrefs.Save();
      }
      else if(BackButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Credits)
      {   
         g_eMenuState = MenuState.Options;
      }
      else if(BackButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Achievements)
      {
         // Snaps the labels off-screen at once instead of letting MoveAchievementText slide them
         // back.
         SetPositionX(this.ISeeRedText.transform, vTextPosition01);
         SetPositionX(this.IFeelBlueText.transform, vTextPosition01);
         SetPositionX(this.IntoTheDarknessText.transform, vTextPosition01);
         SetPositionX(this.OutForAJogText.transform, vTextPosition01);
         SetPositionX(this.TrackStarText.transform, vTextPosition01);
         SetPositionX(this.MarathonManText.transform, vTextPosition01);
         SetPositionX(this.CenturionText.transform, vTextPosition01);
         SetPositionX(this.DeterminationText.transform, vTextPosition01);
         SetPositionX(this.HumptyText.transform, vTextPosition01);
         SetPositionX(this.SuperGazText.transform, vTextPosition01);

         g_eMenuState = MenuState.Options;
      }
      else if(BackButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Results)
      {
         // Hides the results by deactivating the GameObjects, which DisplayResults reactivates.
         this.ScoreResults.active = false;
         this.HighScoreResults.active = false;
         this.TotalScoreResults.active = false;
         this.TotalRunsResults.active = false;

         g_eMenuState = MenuState.Title;
      }
      else if(CreditsButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Options)
      {
         g_eMenuState = MenuState.Credits;
      }
      else if(AchievementsButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Options)
      {
         g_eMenuState = MenuState.Achievements;
      }
      else if(SoundButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Options)
      {
         // The stored value is inverted: 1 means sound off and 0 means on, which matches
         // LoadPlayerPrefs. Pause followed later by Play resumes the current clip.
         if(bSoundEnabled)
         {
            bSoundEnabled = false;
            audio.Pause();
            PlayerPrefs.SetInt("Sound", 1);
         }
         else
         {
            bSoundEnabled = true;
            audio.Play();
            PlayerPrefs.SetInt("Sound", 0);
         }
      }
      else if(ControlsButtonDetectionArea.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && g_eMenuState == MenuState.Options)
      {
         // The flag is static on TowerRotateWithSwipe; "Controls" 1 means reversed and 0 means
         // standard.
         if(TowerRotateWithSwipe.bControlsReverse)
         {
            TowerRotateWithSwipe.bControlsReverse = false;
            PlayerPrefs.SetInt("Controls", 0);
         }
         else
         {
            TowerRotateWithSwipe.bControlsReverse = true;
            PlayerPrefs.SetInt("Controls", 1);
         }
      }

      // Runs after input handling, so a state change made this frame shows in the same frame.
      MoveAchievementText();
      RotateCube();
      UpdateButtonTextures();
   }

   /// <summary>
   /// Achievements and Credits share one target and differ only by the texture put on OptionsMenu.
   /// That texture is set only in those two states, so it keeps its last value elsewhere.
   /// Quaternion.Slerp clamps t to 0..1, so a long frame snaps straight to the target.
   /// </summary>
   void  RotateCube ()
   {
      if(g_eMenuState == MenuState.Title)
      {
         transform.rotation = Quaternion.Slerp(transform.rotation,  TitleRotation.rotation, fTime * Time.deltaTime);
      }
      else if(g_eMenuState == MenuState.Options)
      {
         transform.rotation = Quaternion.Slerp(transform.rotation,  OptionsRotation.rotation, fTime * Time.deltaTime);
      }
      else if(g_eMenuState == MenuState.Results)
      {
         transform.rotation = Quaternion.Slerp(transform.rotation,  ResultsRotation.rotation, fTime * Time.deltaTime);
      }
      else if(g_eMenuState == MenuState.Achievements)
      {
         OptionsMenu.renderer.material.mainTexture = OptionsMenuAchievementsGfx;
         transform.rotation = Quaternion.Slerp(transform.rotation,  ControlsRotation.rotation, fTime * Time.deltaTime);
      }
      else if(g_eMenuState == MenuState.Credits)
      {
         OptionsMenu.renderer.material.mainTexture = OptionsMenuCreditsGfx;
         transform.rotation = Quaternion.Slerp(transform.rotation,  ControlsRotation.rotation, fTime * Time.deltaTime);
      }
      else if(g_eMenuState == MenuState.Loading)
      {
         
      }
   }

   void SetButtons()
   {
      // pixelInset is relative to the GUITexture's position, so a negative x of half the width
      // centres the rect. Screen sizes are ints, so the divisions truncate. On 800x600 this gives
      // x -200, y -37, width 400, height 75.
      PlayButtonDetectionArea.pixelInset = new Rect(-Screen.width/4, 0 - Screen.height/16, Screen.width/2, Screen.height/8);
      OptionsButtonDetectionArea.pixelInset = new Rect(-Screen.width/4, 0 - Screen.height/16, Screen.width/2 , Screen.height/8);
      BackButtonDetectionArea.pixelInset = new Rect(-Screen.width/4, 0 - Screen.height/16, Screen.width/2, Screen.height/8);
      CreditsButtonDetectionArea.pixelInset = new Rect(-Screen.width/4, 0 - Screen.height/24, Screen.width/2, Screen.height/12);
      // Mixes integer and float division. On 800 pixels wide, x is -266 and width is 533.33.
      AchievementsButtonDetectionArea.pixelInset = new Rect(-Screen.width/3, 0 - Screen.height/24, Screen.width/1.5f, Screen.height/12);
      // Spans the full screen width, centred on its position.
      ControlsButtonDetectionArea.pixelInset =  new Rect(-Screen.width/2, 0 - Screen.height/24, Screen.width, Screen.height/12);
      SoundButtonDetectionArea.pixelInset = new Rect(-Screen.width/3, 0 - Screen.height/24, Screen.width/1.5f, Screen.height/12);
   }

   /// <summary>
   /// GetInt returns 0 for a missing key. With no saved prefs, sound is on, controls are standard
   /// and every achievement is grey. An achievement turns white only when its key holds exactly 1.
   /// </summary>
   void  LoadPlayerPrefs ()
   {
      if(PlayerPrefs.GetInt("Sound") == 1)
      {
         bSoundEnabled = false;
      }
      else
      {
         bSoundEnabled = true;
      }

      if(PlayerPrefs.GetInt("Controls") == 0)
      {
         TowerRotateWithSwipe.bControlsReverse = false;
      }
      else
      {
         TowerRotateWithSwipe.bControlsReverse = true;
      }

      if(PlayerPrefs.GetInt("I See Red") == 1)
      {
         this.ISeeRedText.font = WhiteFont;
      }
      else
      {
         ISeeRedText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("I Feel Blue") == 1)
      {
         this.IFeelBlueText.font = WhiteFont;
      }
      else
      {
         IFeelBlueText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Into the Darkness") == 1)
      {
         this.IntoTheDarknessText.font = WhiteFont;
      }
      else
      {
         IntoTheDarknessText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Out for a Jog") == 1)
      {
         this.OutForAJogText.font = WhiteFont;
      }
      else
      {
         OutForAJogText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Track Star") == 1)
      {
         this.TrackStarText.font = WhiteFont;
      }
      else
      {
         TrackStarText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Marathon Man") == 1)
      {
         this.MarathonManText.font = WhiteFont;
      }
      else
      {
         MarathonManText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Centurion") == 1)
      {
         this.CenturionText.font = WhiteFont;
      }
      else
      {
         CenturionText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Determination") == 1)
      {
         this.DeterminationText.font = WhiteFont;
      }
      else
      {
         DeterminationText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Humpty") == 1)
      {
         this.HumptyText.font = WhiteFont;
      }
      else
      {
         HumptyText.font = GreyFont;
      }

      if(PlayerPrefs.GetInt("Super Gaz") == 1)
      {
         this.SuperGazText.font = WhiteFont;
      }
      else
      {
         SuperGazText.font = GreyFont;
      }
   }

   void  UpdateButtonTextures ()
   {
      // Runs every frame, so the button textures follow both clicks and the loaded prefs.
      if(bSoundEnabled)
      {
         SoundButton.renderer.material.mainTexture = SoundOnTexture;
      }
      else
      {
         SoundButton.renderer.material.mainTexture = SoundOffTexture;
      }

      if(TowerRotateWithSwipe.bControlsReverse == false)
      {
         ControlsButton.renderer.material.mainTexture = ControlsStandardTexture;
      }
      else
      {
         ControlsButton.renderer.material.mainTexture = ControlsReverseTexture;
      }   
   }

   /// <summary>
   /// Puts score and high score on the first row at x 0.67 with an x scale of 0.18, and moves total
   /// score to y 0.465. It then activates all four texts and fills them from the static fields on
   /// GazzaEndless. The distances get an "m" suffix and the run count is shown as a plain number.
   /// </summary>
   void  DisplayResults()
   {
      SetPositionX(this.ScoreResults.transform, 0.67f);//Row One
      Vector3 scoreScale = this.ScoreResults.transform.localScale;
      scoreScale.x = 0.18f;
      this.ScoreResults.transform.localScale = scoreScale;

      SetPositionX(this.HighScoreResults.transform, 0.67f);//Row One
      Vector3 highScoreScale = this.HighScoreResults.transform.localScale;
      highScoreScale.x = 0.18f;
      this.HighScoreResults.transform.localScale = highScoreScale;

      Vector3 totalScorePosition = this.TotalScoreResults.transform.position;
      totalScorePosition.y = 0.465f;//Row Three
      this.TotalScoreResults.transform.position = totalScorePosition;
      
      this.ScoreResults.active = true;
      this.HighScoreResults.active = true;
      this.TotalScoreResults.active = true;
      this.TotalRunsResults.active = true;

      ScoreResults.text = (GazzaEndless.iScore + "m");
      HighScoreResults.text = (GazzaEndless.iHighScore + "m");
      TotalScoreResults.text = (GazzaEndless.iTotalMetresRun + "m");
      TotalRunsResults.text = GazzaEndless.iTotalGamesPlayed.ToString();
   }

   /// <summary>
   /// Exponential approach with Mathf.Lerp, which clamps t to 0..1. At 60 fps, t is about 0.083
   /// when opening. From -1 toward 0.5, the first frame moves 0.125 to -0.875, and each later step
   /// is smaller.
   /// </summary>
   void  MoveAchievementText ()
   {
      if(g_eMenuState == MenuState.Achievements)
      {
         // Uses the faster rate of 5 per second to slide the labels in.
         SetPositionX(this.ISeeRedText.transform, Mathf.Lerp(this.ISeeRedText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.IFeelBlueText.transform, Mathf.Lerp(this.IFeelBlueText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.IntoTheDarknessText.transform, Mathf.Lerp(this.IntoTheDarknessText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.OutForAJogText.transform, Mathf.Lerp(this.OutForAJogText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.TrackStarText.transform, Mathf.Lerp(this.TrackStarText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.MarathonManText.transform, Mathf.Lerp(this.MarathonManText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.CenturionText.transform, Mathf.Lerp(this.CenturionText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.DeterminationText.transform, Mathf.Lerp(this.DeterminationText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.HumptyText.transform, Mathf.Lerp(this.HumptyText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
         SetPositionX(this.SuperGazText.transform, Mathf.Lerp(this.SuperGazText.transform.position.x,  vTextPosition02, 5 * Time.deltaTime));
      }
      else
      {
         // Uses the slower rate of 3 per second back toward the rest position. Because Back from
         // Achievements already snaps the labels there, this mostly holds them in place.
         SetPositionX(this.ISeeRedText.transform, Mathf.Lerp(this.ISeeRedText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.IFeelBlueText.transform, Mathf.Lerp(this.IFeelBlueText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.IntoTheDarknessText.transform, Mathf.Lerp(this.IntoTheDarknessText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.OutForAJogText.transform, Mathf.Lerp(this.OutForAJogText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.TrackStarText.transform, Mathf.Lerp(this.TrackStarText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.MarathonManText.transform, Mathf.Lerp(this.MarathonManText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.CenturionText.transform, Mathf.Lerp(this.CenturionText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.DeterminationText.transform, Mathf.Lerp(this.DeterminationText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.HumptyText.transform, Mathf.Lerp(this.HumptyText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
         SetPositionX(this.SuperGazText.transform, Mathf.Lerp(this.SuperGazText.transform.position.x,  vTextPosition01, 3 * Time.deltaTime));
      }
   }
}
