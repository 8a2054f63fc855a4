/*
 * Checks LevelManager by loading the scene with chosen prefs, calling its buttons as methods and
 * running game time with Scene.Wait. Each test then reads which objects are shown, the texts,
 * timeScale, prefs and the reported ad state. The helpers set the level pref before Load, look
 * objects up by name, and drive a level to its video offer.
 */
using UnityEngine;
using Xunit;

// One class: the engine stand-in keeps its state in statics, so the tests run one at a time.
public class LevelManagerTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so prefs and video readiness are reset before
	/// every test, since they live in statics.
	/// </summary>
	public LevelManagerTests(){
		PlayerPrefs.DeleteAll();
		Constant.GetInstance.videoReady = true;
	}

	static LevelManager load(int levels){
		// This must be set before Load, because the level's Start reads it during the first
		// frames.
		PlayerPrefs.SetInt("levels", levels);
		return Scene.Load();
	}

	static bool shown(string name){
		// This throws for a name that no object in the scene has, because find returns null.
		return Scene.find(name).activeInHierarchy;
	}

	// Drives past the time-up to the video offer: the player chooses the steering wheel and lets the clock run out.
	static LevelManager timeUp(int levels){
		LevelManager level = load(levels);
		level.accelero();
		// The extra 3.1 s goes past the time-up, where the video offer is still hidden 0.1 s after
		// the clock ends.
		Scene.Wait(level.timeLeft + 3.1f);
		return level;
	}

	[Fact]
	public void levelStartSetsUpTheLevelAndPausesOnTheControlChoice(){
		PlayerPrefs.SetInt("truckcolor", 2);
		PlayerPrefs.SetInt("soundOnOff", 1);
		levelselection.num = 0;
		LevelManager level = load(1);
		// The clock still shows its starting value, because play is paused at timeScale 0.
		Assert.Equal("130", level.text.text);
		Assert.True(shown("level1"));
		Assert.False(shown("level2"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1 is active"));
		Assert.Equal(1, levelselection.num);
		// The first checkpoint of each level is shown and the later ones are hidden.
		Assert.True(shown("level1p1") && shown("level2p1") && shown("level8p1"));
		Assert.False(shown("level2p2") || shown("level8p2"));
		Assert.True(level.GetComponent<freemodepoints>().enabled);
		Assert.Equal(1, AudioListener.volume);
		Assert.All(level.truckBody.GetComponent<Renderer>().materials, material => Assert.Equal(level.materials[2].color, material.color));
		Assert.True(shown("selectcarcontrol"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void startFollowsItsPrefs(){
		PlayerPrefs.SetInt("level3 is active", 1);
		PlayerPrefs.SetInt("freemodescriptoff", 1);
		PlayerPrefs.SetInt("soundOnOff", 0);
		LevelManager level = load(4);
		Assert.Equal("210", level.text.text);
		Assert.True(shown("level4") && !shown("level1"));
		// Loading level 4 clears the active flag that level 3 left behind.
		Assert.Equal(0, PlayerPrefs.GetInt("level3 is active"));
		Assert.Equal(1, PlayerPrefs.GetInt("level4 is active"));
		Assert.False(level.GetComponent<freemodepoints>().enabled);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void controlChoiceResumesPlayWithTheChosenControls(){
		LevelManager level = load(2);
		level.accelero();
		Assert.Equal(1, Time.timeScale);
		Assert.True(level.controls.steeringWheelControl);
		Assert.False(level.controls.useAccelerometerForSteer);
		// accelero turns steeringWheelControl on and stores steeringoff as 1. steering undoes
		// both.
		Assert.Equal(1, PlayerPrefs.GetInt("steeringoff"));
		Assert.False(shown("selectcarcontrol"));
		Assert.True(shown("gamecontrolls"));
		level.steering();
		Assert.False(level.controls.steeringWheelControl);
		Assert.Equal(0, PlayerPrefs.GetInt("steeringoff"));
	}

	[Fact]
	public void tutorialPagesFollowOneAnother(){
		LevelManager level = load(1);
		level.accelero();
		// On level 1 the control choice opens the first tutorial page instead of the controls, and
		// play stays paused in state 6.
		Assert.True(shown("teach1") && !shown("teach0"));
		Assert.False(shown("gamecontrolls"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(6, Constant.GetInstance.state);
		level.showTeach2();
		Assert.True(shown("teach2") && !shown("teach1"));
		level.showTeach3();
		Assert.True(shown("teach3") && !shown("teach2"));
		level.overTeach();
		Assert.False(shown("teach3"));
		Assert.True(shown("gamecontrolls"));
		Assert.True(level.controls.steeringWheelControl);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(7, Constant.GetInstance.state);
	}

	[Fact]
	public void introShowsOnceOnlyAndOnlyOnLevelOne(){
		LevelManager level = load(1);
		level.showJieShao();
		Assert.True(shown("teach4"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(6, Constant.GetInstance.state);
		level.overJieShao();
		Assert.False(shown("teach4"));
		Assert.True(shown("gamecontrolls"));
		Assert.Equal(7, Constant.GetInstance.state);
		// A second call shows nothing.
		level.showJieShao();
		Assert.False(shown("teach4"));
		// A fresh scene for level 2 keeps the prefs set earlier in this test, and there no page
		// appears and play goes on.
		level = load(2);
		level.steering();
		level.showJieShao();
		Assert.DoesNotContain(level.teach, page => page.activeInHierarchy);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void checkpointCounterFollowsTheShownCheckpoint(){
		LevelManager level = load(3);
		Assert.Equal("4/4", level.txt.text);
		Scene.find("level3p1").SetActive(false);
		Scene.find("level3p2").SetActive(true);
		// One frame lets Update recount from the shown checkpoint. For example, lastpoint gives
		// 1/4.
		Scene.Wait(0.02f);
		Assert.Equal("3/4", level.txt.text);
		Scene.find("level3p2").SetActive(false);
		Scene.find("lastpoint").SetActive(true);
		Scene.Wait(0.02f);
		Assert.Equal("1/4", level.txt.text);
	}

	[Fact]
	public void countdownRunsOnlyWhilePlayingAndEndsInTheTimeUp(){
		LevelManager level = load(2);
		Scene.Wait(5);
		// Five paused seconds leave level 2's 160 unchanged, and ten playing seconds then bring it
		// to 150.
		Assert.Equal("160", level.text.text);
		level.steering();
		Scene.Wait(10);
		Assert.Equal("150", level.text.text);
		// This runs the remaining 150 s to zero. The time-up image replaces the timer before any
		// video offer.
		Scene.Wait(150.1f);
		Assert.True(shown("timeupimg"));
		Assert.False(shown("timer"));
		Assert.False(shown("watchvideo"));
	}

	[Fact]
	public void timeUpOffersTheVideo(){
		LevelManager level = timeUp(2);
		Assert.True(shown("watchvideo"));
		Assert.False(shown("gamecontrolls") || shown("timeupimg"));
		Assert.Equal(0, Constant.GetInstance.state);
	}

	[Fact]
	public void watchedVideoGivesExtraTime(){
		LevelManager level = timeUp(5);
		// The failed dialog is shown first to check that extratime hides it.
		level.missionComplete.faileddialogs.SetActive(true);
		level.extratime();
		Assert.Equal(30, level.timeLeft);
		Assert.False(shown("faileddialogs") || shown("watchvideo"));
		Assert.True(shown("rcccanvas") && shown("timer") && shown("gamecontrolls"));
		Assert.True(level.controls.steeringWheelControl);
		Scene.Wait(2);
		// Thirty seconds of extra time, less the 2 s waited, gives 28.
		Assert.Equal("28", level.text.text);
	}

	[Fact]
	public void decliningTheVideoFailsTheMissionUnlessExtraTimeWasGiven(){
		LevelManager level = timeUp(6);
		level.gamefailed();
		Assert.False(shown("watchvideo"));
		Assert.True(shown("faileddialogs"));
		Assert.False(shown("rcccanvas"));
		// A new load starts a new LevelManager, so only this run's extratime counts for the second
		// gamefailed.
		level = timeUp(6);
		level.extratime();
		level.gamefailed();
		Assert.False(shown("faileddialogs"));
	}

	[Fact]
	public void timeUpWithNoVideoReadyFailsTheMission(){
		// With no video ready, the time-up goes straight to the failed dialog.
		Constant.GetInstance.videoReady = false;
		timeUp(7);
		Assert.False(shown("watchvideo"));
		Assert.True(shown("faileddialogs"));
	}

	[Fact]
	public void timeUpAfterTheMissionIsCompleteOffersNothing(){
		LevelManager level = load(8);
		level.steering();
		// The complete dialog is shown before the clock runs out, so the timer stays shown and
		// nothing is offered.
		Scene.find("completedialogs").SetActive(true);
		Scene.Wait(level.timeLeft + 3.1f);
		Assert.False(shown("timeupimg") || shown("watchvideo"));
		Assert.True(shown("timer"));
	}

}
