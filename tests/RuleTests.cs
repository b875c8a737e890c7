/*
 * Checks game rules mostly by running the example as a separate process through Player and
 * asserting on the screen each command printed. The frame-counter test instead builds its
 * component in this process and steps a single frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, where no job test reaches them.</summary>
public class RuleTests : IDisposable {
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own folder and prefs file,
	/// which Dispose deletes.
	/// </summary>
	readonly Player player = new Player();

	public void Dispose () { player.Dispose(); }

	[Fact]
	public void SawbladeBelowGazzaDoesNothingAndAboveKillsHim () {
		// s[i] is the screen after the i-th command, so s[2] follows the hit from below and s[3]
		// the hit from above.
		var s = player.Play("key return", "wait 1", "hit Sawblade -1", "hit Sawblade 1");
		Assert.Contains("Tower shows", s[2]);
		Assert.DoesNotContain("Tower", s[3]);
		Assert.Contains("GazzaImage shows", s[3]);
	}

	[Fact]
	public void ContinueAndQuitDoNothingWhileNotPaused () {
		var s = player.Play("key return", "wait 1", "click ContinueButton", "touch ContinueButton", "click QuitButton", "touch QuitButton", "wait 1");
		for(int i = 2; i < 6; i++)
		{
			Assert.DoesNotContain("Game Paused", s[i]);
			Assert.DoesNotContain("TitleScreen", s[i]);
		}
		// A higher score after the last wait shows the run went on without pausing or quitting.
		Assert.True(Player.Score(s[6]) > Player.Score(s[1]));
	}

	[Fact]
	public void MenuButtonsDoNothingOnTheWrongFace () {
		// Screens 1 to 5 follow clicks made before Options is clicked. s[8] follows Play clicked
		// after Options, and s[9] is the wait after that.
		var s = player.Play("wait 4", "click CreditsButtonDetectionArea", "click AchievementsButtonDetectionArea", "click SoundButtonDetectionArea",
			"click ControlsButtonDetectionArea", "click BackButtonDetectionArea", "wait 1", "click OptionsButtonDetectionArea", "click PlayButtonDetectionArea", "wait 2");
		Assert.Contains("MenuCube turned (0, 90, 0)", s[6]);
		Assert.Contains("OptionsMenu shows OptionsMenu ", s[6]);
		Assert.Contains("SoundButton shows SoundOnTexture", s[6]);
		Assert.Contains("ControlsButton shows ControlsStandardTexture", s[6]);
		Assert.DoesNotContain("Loading", s[8]);
		Assert.DoesNotContain("EndlessLevel", s[8]);
		Assert.Contains("MenuCube turned (0, 180, 0)", s[9]);
	}

	[Fact]
	public void FrameCounterWithoutAGUITextSaysSoAndSwitchesOff () {
		StringWriter error = new StringWriter();
		// Standard error is captured so the component's message can be read back after the frame.
		Console.SetError(error);
		FPSCounter counter = new GameObject("Counter").AddComponent<FPSCounter>();
		Engine.Frame();
		Assert.False(counter.enabled);
		Assert.Contains("FramesPerSecond needs a GUIText component!", error.ToString());
	}
}
