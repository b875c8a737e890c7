/*
 * Runs the game end to end through Player, which takes Program's commands and returns the printed
 * blocks that the assertions read, indexed as the commands are. Write seeds PlayerPrefs as
 * key=value lines and Pref reads one back. Each Play call is one launch, and prefs carry from one
 * launch to the next. Timings rest on frames of 1/60 s and on filled clips two seconds long. The
 * names in the assertions, such as ScoreText or WhiteFont, are the field names that Fill gives.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>One test a job of the game, through the start as a player would use it.</summary>
public class JobTests : IDisposable {
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it after, so every test gets its own
	/// Player.
	/// </summary>
	readonly Player player = new Player();

	public void Dispose () { player.Dispose(); }

	/// <summary>
	/// Counts by splitting: "aText: bText: c" gives three pieces, so 2.
	/// </summary>
	static int Count (string sText, string sPart) { return sText.Split(sPart).Length - 1; }

	[Fact]
	public void TitleScreenOpensWithLogoThenTitleFaceSpeechAndMusic () {
		// The waits add up to 2.9, 4.5, 5.6 and 8.6 seconds. WelcomeTo has ended by 5.6 seconds,
		// when TitleMusic has begun.
		var s = player.Play("wait 2.9", "wait 1.6", "wait 1.1", "wait 3");
		Assert.Contains("DordelinLogo shows", s[0]);
		Assert.DoesNotContain("turned", s[0]);
		Assert.DoesNotContain("sound:", s[0]);
		Assert.DoesNotContain("Logo", s[1]);
		// These angles are those of the TitleRotation face built in Program.
		Assert.Contains("MenuCube turned (0, 90, 0)", s[1]);
		Assert.Contains("sound: plays WelcomeTo", s[1]);
		Assert.DoesNotContain("Results:", s[1]);
		Assert.DoesNotContain("Text:", s[1]);
		Assert.DoesNotContain("TitleMusic", s[1]);
		Assert.Contains("sound: plays TitleMusic", s[2]);
		Assert.Contains("sound: ends WelcomeTo", s[2]);
		Assert.DoesNotContain("ends TitleMusic", s[3]);
	}

	[Fact]
	public void PlayShowsLoadingAndLoadsTheLevelAndReturnLoadsItFromAnyFace () {
		// s[1] holds the title's last picture with the loading screen, then the EndlessLevel
		// heading of the load, all in one block.
		var s = player.Play("wait 4", "click PlayButtonDetectionArea");
		Assert.Contains("LoadingScreen shows", s[1]);
		Assert.Contains("== EndlessLevel", s[1]);
		// A second Play is a fresh launch; return on the Options face loads the level too.
		s = player.Play("wait 4", "click OptionsButtonDetectionArea", "key return");
		Assert.Contains("== EndlessLevel", s[2]);
	}

	[Fact]
	public void OptionsTurnsToItsFaceAndBackTurnsToTitleAndSavesTheSettings () {
		var s = player.Play("wait 4", "click OptionsButtonDetectionArea", "wait 2", "click ControlsButtonDetectionArea", "click BackButtonDetectionArea", "wait 2");
		Assert.Contains("MenuCube turned (0, 180, 0)", s[2]);
		Assert.Contains("MenuCube turned (0, 90, 0)", s[5]);
		Assert.Equal(1, player.Pref("Controls"));
	}

	[Fact]
	public void SoundSwitchesOffAndOnAndStaysOffForTheNextLaunchAndTheGame () {
		// Two clicks switch the sound off and on again, so the saved value ends at 0. One more
		// click in the next launch leaves 1, after which nothing plays in the title or the game.
		var s = player.Play("wait 4", "click OptionsButtonDetectionArea", "click SoundButtonDetectionArea", "click SoundButtonDetectionArea", "click BackButtonDetectionArea");
		Assert.Contains("SoundButton shows SoundOffTexture", s[2]);
		Assert.Contains("sound: pauses WelcomeTo", s[2]);
		Assert.Contains("SoundButton shows SoundOnTexture", s[3]);
		Assert.Contains("sound: plays WelcomeTo", s[3]);
		Assert.Equal(0, player.Pref("Sound"));
		player.Play("wait 4", "click OptionsButtonDetectionArea", "click SoundButtonDetectionArea", "click BackButtonDetectionArea");
		Assert.Equal(1, player.Pref("Sound"));
		s = player.Play("wait 6", "key return", "wait 1", "hit Platform 0", "wait 6.5");
		Assert.DoesNotContain("sound: plays", string.Concat(s));
	}

	[Fact]
	public void ReversedControlsTurnTheTowerTheOtherWay () {
		// Here s[2] is the first swipe, s[7] to s[9] are the three Controls clicks and s[13] is
		// the last swipe.
		var s = player.Play("key return", "wait 1", "swipe 100", "touch PauseButton", "click QuitButton", "wait 1", "click OptionsButtonDetectionArea",
			"click ControlsButtonDetectionArea", "click ControlsButtonDetectionArea", "click ControlsButtonDetectionArea", "click BackButtonDetectionArea", "key return", "wait 1", "swipe 100");
		Assert.Contains("Tower turned (0, 50, 0)", s[2]);
		Assert.Contains("ControlsButton shows ControlsReverseTexture", s[7]);
		Assert.Contains("ControlsButton shows ControlsStandardTexture", s[8]);
		Assert.Equal(1, player.Pref("Controls"));
		// Reversed, swipe 100 turns the tower by -50 degrees, which eulerAngles reports as 310.
		Assert.Contains("Tower turned (0, 310, 0)", s[13]);
	}

	[Fact]
	public void CreditsTurnToTheControlsFaceWithTheCreditsAndBackReturnsToOptions () {
		var s = player.Play("wait 4", "click OptionsButtonDetectionArea", "click CreditsButtonDetectionArea", "wait 2", "click BackButtonDetectionArea", "wait 2");
		// Credits use the face rotated (0, 0, 90), the one Program builds as ControlsRotation.
		Assert.Contains("MenuCube turned (0, 0, 90)", s[3]);
		Assert.Contains("OptionsMenu shows OptionsMenuCreditsGfx", s[3]);
		Assert.Contains("MenuCube turned (0, 180, 0)", s[5]);
	}

	[Fact]
	public void AchievementsSlideInWhiteWhereUnlockedAndBackPutsThemOffScreen () {
		// The keys hold spaces; the prefs file splits each line at its last equals sign.
		player.Write("I See Red=1", "Humpty=1");
		var s = player.Play("wait 4", "click OptionsButtonDetectionArea", "click AchievementsButtonDetectionArea", "wait 2", "click BackButtonDetectionArea", "wait 2");
		Assert.Contains("OptionsMenu shows OptionsMenuAchievementsGfx", s[3]);
		// Ten achievement texts show: the two unlocked ones in white and the other eight in grey.
		Assert.Equal(10, Count(s[3], "Text: "));
		Assert.Contains("ISeeRedText: ISeeRedText [WhiteFont]", s[3]);
		Assert.Contains("HumptyText: HumptyText [WhiteFont]", s[3]);
		Assert.Equal(8, Count(s[3], "[GreyFont]"));
		// After Back the texts sit outside the screen square, which Print does not show.
		Assert.DoesNotContain("Text: ", s[4]);
		Assert.Contains("MenuCube turned (0, 180, 0)", s[5]);
	}

	[Fact]
	public void ResultsShowTheRunAndTotalsWithTheGameOverSpeechThenMusic () {
		player.Write("High Score=500", "Total Metres Run=1000", "Total Games Played=4");
		// s[2] is the hit, s[3] covers seven more seconds and ends in the load of TitleScreen, and
		// s[4] brings GameOverMusic.
		var s = player.Play("key return", "wait 2", "hit Platform 0", "wait 7.2", "wait 2.5", "click BackButtonDetectionArea", "wait 2");
		// Cutting at the heading drops the level's last picture, which is printed in the same
		// block before the load.
		string sResults = s[3].Substring(s[3].IndexOf("== TitleScreen"));
		// The leading newline keeps HighScoreResults and TotalScoreResults from matching. The
		// totals are 1000 + 41 = 1041 metres and 4 + 1 = 5 runs, and 41 does not beat 500.
		Assert.Contains("\nScoreResults: 41m", sResults);
		Assert.Contains("HighScoreResults: 500m", sResults);
		Assert.Contains("TotalScoreResults: 1041m", sResults);
		Assert.Contains("TotalRunsResults: 5", sResults);
		Assert.Contains("MenuCube turned (0, 270, 0)", sResults);
		Assert.Contains("sound: plays GameOverSpeech", sResults);
		Assert.DoesNotContain("Logo", sResults);
		Assert.Contains("sound: plays GameOverMusic", s[4]);
		Assert.DoesNotContain("Results:", s[6]);
		Assert.Contains("MenuCube turned (0, 90, 0)", s[6]);
	}

	[Fact]
	public void EscapeEndsTheProgramWithThePrefsSaved () {
		var s = player.Play("wait 4", "click OptionsButtonDetectionArea", "click SoundButtonDetectionArea", "key escape", "click SoundButtonDetectionArea");
		// Five commands give four blocks, because the loop stops once escape quits, and Quit has
		// already saved Sound as 1.
		Assert.Equal(4, s.Count);
		Assert.Equal(1, player.Pref("Sound"));
	}

	[Fact]
	public void RunShowsTheStartMessageAnimatesAndCountsTwentyMetresASecond () {
		player.Write("High Score=30", "Total Games Played=7");
		// The score runs at 20 m a second, giving 20m after 1 s and 62m after 3.1 s, and the
		// record follows it once the score passes 30.
		var s = player.Play("key return", "wait 1", "wait 2.1", "wait 0.05", "wait 0.05", "hit Platform 0");
		Assert.Contains("LevelStartMessage: Run, Gazza, run!", s[1]);
		Assert.Contains("ScoreText: 20m", s[1]);
		Assert.Contains("HighScoreText: RECORD - 30m", s[1]);
		Assert.DoesNotContain("LevelStartMessage", s[2]);
		Assert.Contains("ScoreText: 62m", s[2]);
		Assert.Contains("HighScoreText: RECORD - 62m", s[2]);
		// "Sprite shows Gazza0" is 19 characters, so this reads the frame digit after it. Three
		// frames later the next picture shows, with 6 wrapping to 1.
		int iFrame = s[3][s[3].IndexOf("Sprite shows Gazza0") + 19] - '0';
		Assert.Contains("Sprite shows Gazza0" + (iFrame % 6 + 1), s[4]);
		// The seven seeded games plus this run make 8.
		Assert.Equal(8, player.Pref("Total Games Played"));
	}

	[Fact]
	public void LevelsRiseEveryTwentySecondsWithMessagesSpeedAndColours () {
		// The cumulative times are 20.5, 22.5, 62.5, 122.5, 162.5, 163.5, 181.5 and 201.5 seconds.
		// The level is 1 plus one for each whole 20 seconds, giving 2, 4, 7, 9 and 10, then held
		// at 10.
		var s = player.Play("key return", "wait 20.5", "wait 2", "wait 40", "wait 60", "wait 40", "wait 1", "wait 18", "wait 20");
		Assert.Contains("LevelNumber: 2", s[1]);
		Assert.Contains("LevelStartMessage: Level Up!", s[1]);
		Assert.DoesNotContain("Level Up!", s[2]);
		Assert.Contains("LevelNumber: 4", s[3]);
		Assert.Contains("camera (1.00, 0.05, 0.02)", s[3]);
		Assert.Contains("light (1.00, 0.08, 0.08)", s[3]);
		Assert.Contains("LevelNumber: 7", s[4]);
		Assert.Contains("camera (0.08, 0.00, 0.92)", s[4]);
		Assert.Contains("LevelNumber: 9", s[5]);
		// At level 9 the tower scrolls 7 a second: 3 at level 1 plus 0.5 for each level above it.
		Assert.Equal(7, Player.OffsetY(s[6], "Tower") - Player.OffsetY(s[5], "Tower"), 2);
		Assert.Contains("LevelNumber: 10", s[7]);
		Assert.Contains("LevelStartMessage: Max Level!!!", s[7]);
		Assert.Contains("LevelNumber: 10", s[8]);
		Assert.DoesNotContain("Max Level", s[8]);
		Assert.Contains("camera (0.00, 0.00, 0.00)", s[8]);
	}

	[Fact]
	public void TowerScrollsFasterEachLevelAndGoesWhenGazzaDies () {
		var s = player.Play("key return", "wait 1", "wait 19.5", "wait 1", "hit Platform 0");
		// One second at level 1 moves the tower's texture by 3; from 20.5 to 21.5 seconds, all at
		// level 2, it moves 3.5.
		Assert.Equal(3, Player.OffsetY(s[1], "Tower"), 2);
		Assert.Equal(3.5, Player.OffsetY(s[3], "Tower") - Player.OffsetY(s[2], "Tower"), 2);
		Assert.DoesNotContain("Tower", s[4]);
	}

	[Fact]
	public void PauseHoldsTheRunUntilContinueAndQuitGoesToTheTitleFace () {
		// Touching PauseButton or key space pauses the run, and ContinueButton or key space
		// resumes it.
		var s = player.Play("key return", "wait 1", "touch PauseButton", "wait 2", "click ContinueButton", "wait 1", "key space", "key space",
			"touch PauseButton", "touch ContinueButton", "key space", "click QuitButton", "wait 2");
		Assert.Contains("LevelStartMessage: Game Paused", s[2]);
		Assert.Contains("ContinueButton: ", s[2]);
		Assert.Contains("QuitButton: ", s[2]);
		// A paused run keeps its score through two seconds of waiting.
		Assert.Equal(Player.Score(s[2]), Player.Score(s[3]));
		Assert.DoesNotContain("Game Paused", s[4]);
		Assert.True(Player.Score(s[5]) > Player.Score(s[3]));
		Assert.Contains("Game Paused", s[6]);
		Assert.DoesNotContain("Game Paused", s[7]);
		Assert.Contains("Game Paused", s[8]);
		Assert.DoesNotContain("Game Paused", s[9]);
		Assert.Contains("Game Paused", s[10]);
		Assert.Contains("== TitleScreen", s[11]);
		Assert.Contains("MenuCube turned (0, 90, 0)", s[12]);
	}

	[Fact]
	public void AchievementUnlocksOnceWithFlashDingAndPref () {
		player.Write("Total Metres Run=42190");
		// With the seeded total, the first half-second of running unlocks Marathon Man with a
		// single ding, and the next block has none.
		var s = player.Play("key return", "wait 0.5", "wait 5", "hit Platform 0");
		Assert.Contains("AchievementUnlocked: ", s[1]);
		Assert.Equal(1, Count(s[1], "sound: plays AchievementDing"));
		Assert.DoesNotContain("AchievementDing", s[2]);
		Assert.Equal(1, player.Pref("Marathon Man"));
		player.Write("I See Red=1", "I Feel Blue=1", "Into the Darkness=1", "Out for a Jog=1", "Track Star=1", "Marathon Man=1", "Centurion=1", "Determination=1", "Humpty=1");
		// With the other nine set, Super Gaz unlocks at once.
		s = player.Play("key return", "wait 0.5", "hit Platform 0");
		Assert.Contains("sound: plays AchievementDing", s[1]);
		Assert.Equal(1, player.Pref("Super Gaz"));
	}

	[Fact]
	public void MeetingAPlatformEndsTheRunAndOpensTheResultsSevenSecondsLater () {
		// The results open between 6.9 and 7.1 seconds after the hit.
		var s = player.Play("key return", "wait 1", "hit Platform 0", "wait 6.9", "wait 0.2");
		foreach(string sGone in new[] { "Tower", "Sprite", "ScoreText", "HighScoreText", "LevelNumber", "LevelText" })
			Assert.DoesNotContain(sGone, s[2]);
		Assert.Contains("camera (0.00, 0.00, 0.00)", s[2]);
		Assert.Contains("GazzaImage shows", s[2]);
		Assert.Equal(20, player.Pref("High Score"));
		Assert.DoesNotContain("TitleScreen", s[3]);
		Assert.Contains("== TitleScreen", s[4]);
		Assert.Contains("\nScoreResults: 21m", s[4]);
	}

	[Fact]
	public void DeadImageWhistlesTurnsFadesAndSplatsOnce () {
		// Two seconds after the hit the image is turned 50 degrees at alpha 0.70, and the splat
		// plays just once by six seconds.
		var s = player.Play("key return", "wait 1", "hit Platform 0", "wait 2", "wait 4");
		Assert.Contains("sound: plays FallingWhistle", s[2]);
		Assert.Contains("DeadGazza turned (0, 0, 50)", s[3]);
		Assert.Contains("GazzaImage shows GazzaImage offset (0.00, 0.00) alpha 0.70", s[3]);
		Assert.DoesNotContain("Splat", s[3]);
		Assert.Equal(1, Count(s[4], "sound: plays Splat"));
	}

	[Fact]
	public void SkiesScrollUpAndDiagonallyAndStopWhenGazzaDies () {
		// The offsets after one second follow the fScrollSpeed values set in Program, 0.2 and 0.1,
		// and they are unchanged a second after the hit.
		var s = player.Play("key return", "wait 1", "hit Platform 0", "wait 1");
		Assert.Contains("Sky shows Sky offset (0.00, 0.20)", s[1]);
		Assert.Contains("Sky1 shows Sky1 offset (0.10, 0.10)", s[1]);
		Assert.Contains("Sky shows Sky offset (0.00, 0.20)", s[3]);
		Assert.Contains("Sky1 shows Sky1 offset (0.10, 0.10)", s[3]);
	}

	[Fact]
	public void FrameCounterShowsSixtyFramesASecond () {
		var s = player.Play("key return", "wait 1");
		// Frames are 1/60 s of game time, so the counter reads 60.00.
		Assert.Contains("FPSCounter: 60.00", s[1]);
	}

	[Fact]
	public void TotalsCarryFromOneLaunchToTheNext () {
		// The first launch scores 21m and the second 41m, adding up to 62m over two runs.
		player.Play("key return", "wait 1", "hit Platform 0");
		var s = player.Play("key return", "wait 2", "hit Platform 0", "wait 7.1");
		Assert.Contains("HighScoreResults: 40m", s[3]);
		Assert.Contains("TotalScoreResults: 62m", s[3]);
		Assert.Contains("TotalRunsResults: 2", s[3]);
	}
}
