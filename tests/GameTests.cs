using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its scene in static state.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game as the start joins it: a fresh scene, fed the start's commands.
/// </summary>
public class GameTests {

	StringWriter log = new StringWriter ();

	LogicController logic;

	public GameTests(){
		// A RemoveAds=1 written by an earlier test would otherwise turn ads off here.
		File.Delete ("PlayerPrefs.txt");
		// ConsoliAds.Instance is static, so a loaded video set by one test would carry over to the
		// next.
		ConsoliAds.Instance.rewardedVideoLoaded = false;
		// Must come before Build: Make adds to the static roots, so objects left from an earlier
		// test would stay in the scene, and FindObjectOfType could return them first.
		Engine.Reset ();
		Console.SetOut (log);
		Program.Build ();
		logic = Object.FindObjectOfType<LogicController> ();
	}

	void Do(params string[] commands){
		foreach (var command in commands)
			Program.Command (command);
	}

	/// <summary>
	/// The lines logged since the last call.
	/// </summary>
	string[] Logged(){
		// Console.WriteLine ends each line with Environment.NewLine, so splitting on it gives one
		// entry per logged line.
		var lines = log.ToString ().Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		// Emptying the buffer makes the next call see only newer lines.
		log.GetStringBuilder ().Clear ();
		return lines;
	}

	MissionComplete Goal {
		get { return Object.FindObjectOfType<MissionComplete> (); }
	}

	/// <summary>
	/// The spawned mission's number, from its tag Mission1 to Mission6.
	/// </summary>
	int Spawned {
		// Substring(7) drops the seven letters of "Mission", so the tag Mission3 gives 3 - 1 = 2.
		get { return int.Parse (Goal.transform.parent.tag.Substring (7)) - 1; }
	}

	Text Tally(){
		// Indexed by Spawned, so Mission1 uses hitAndRun and Mission5 uses onewayLane.
		return new [] { logic.hitAndRun, logic.noParking, logic.crossedRedLine, logic.overspeeding, logic.onewayLane, logic.trafficJam } [Spawned];
	}

	[Fact]
	public void MissionIsAnnouncedThenSpawnedAndTimed(){
		// One frame, enough for every Start to run.
		Do ("wait 0.02");
		Assert.True (logic.missionPanel.activeSelf);
		Assert.NotEmpty (logic.missionText.text);
		var announced = logic.timeText.text;
		// The goal is still absent at 2.92 s and present at 3.12 s, so the mission spawns within
		// that window.
		Do ("wait 2.9");
		Assert.Null (Goal);
		Do ("wait 0.2");
		Assert.False (logic.missionPanel.activeSelf);
		var spawned = Goal.transform.parent;
		// Compared as F2 text, so small float differences do not fail the check.
		Assert.Equal (logic.transform.position.ToString (), spawned.position.ToString ());
		int time = new [] { 80, 90, 120, 100, 120 } [Spawned];
		Assert.Equal ("Time : " + time, announced);
		// One more second brings the countdown down by one.
		Do ("wait 1");
		Assert.Equal ("Time : " + (time - 1), logic.timeText.text);
		Assert.True (logic.bikeSiren.activeLight);
		Assert.NotEqual (logic.bikeSiren.redLight.activeSelf, logic.bikeSiren.blueLight.activeSelf);
	}

	/// <summary>
	/// After the mission's end: the panel, the ad, the panel off, then the next mission.
	/// </summary>
	void AssertMissionEnds(GameObject panel, int ad){
		Assert.Null (Goal);
		Assert.Equal ("Time : --/--", logic.timeText.text);
		Assert.False (logic.arrow.gameObject.activeSelf || logic.arrow_2.gameObject.activeSelf);
		Assert.False (panel.activeSelf);
		// The timeline after the mission ends: the panel is on at 2 s and the ad appears between 2
		// and 3 s. The panel is off by 5 s, and the next mission's panel comes on between 12.7 and
		// 13.1 s.
		Do ("wait 2");
		Assert.True (panel.activeSelf);
		Assert.False (logic.bikeSiren.activeLight || logic.bikeSiren.redLight.activeSelf || logic.bikeSiren.blueLight.activeSelf);
		Assert.DoesNotContain ("ConsoliAds.ShowInterstitial " + ad, Logged ());
		Do ("wait 1");
		Assert.Contains ("ConsoliAds.ShowInterstitial " + ad, Logged ());
		Do ("wait 2");
		Assert.False (panel.activeSelf);
		Do ("wait 7.7");
		Assert.False (logic.missionPanel.activeSelf);
		Do ("wait 0.4");
		Assert.True (logic.missionPanel.activeSelf);
		Assert.True (logic.bikeSiren.activeLight);
	}

	[Fact]
	public void ReachingTheGoalWinsTheMissionAndKeepsTheLosses(){
		Do ("wait 3.1");
		var tally = Tally ();
		tally.text = "3 / 1";
		logic.bustedFill.fillAmount = 0.5f;
		// Reaching the goal does not remove it at once: it is still there 1.9 s later.
		Do ("reach", "wait 1.9");
		Assert.NotNull (Goal);
		Do ("wait 0.2");
		// A win raises the first number and leaves the second unchanged.
		Assert.Equal ("4 / 1", tally.text);
		Assert.Equal (0.5f, logic.bustedFill.fillAmount);
		AssertMissionEnds (logic.missionComplete, 4);
		// Cleared only once the mission has ended, not at the win itself.
		Assert.Equal (0, logic.bustedFill.fillAmount);
	}

	[Fact]
	public void RunningOutOfTimeLosesTheMissionAndKeepsTheWins(){
		Do ("wait 3.1");
		var tally = Tally ();
		tally.text = "3 / 1";
		// Substring(7) drops "Time : ", so "Time : 80" gives 80. Waiting time - 1 and then 1.1
		// more seconds crosses zero by about a tenth of a second.
		int time = int.Parse (logic.timeText.text.Substring (7));
		Do ("wait " + (time - 1));
		Assert.NotNull (Goal);
		Do ("wait 1.1");
		// A loss raises the second number and leaves the first unchanged.
		Assert.Equal ("3 / 2", tally.text);
		AssertMissionEnds (logic.missionFailed, 5);
	}

	[Fact]
	public void ArrowsPointAtTheMissionsAgent(){
		Do ("wait 3.1");
		var agent = Goal.transform.parent.Find ("Agent");
		foreach (var arrow in new [] { logic.arrow, logic.arrow_2 }) {
			Assert.True (arrow.gameObject.activeSelf);
			Assert.Equal ((agent.position - arrow.position).normalized.ToString (), arrow.forward.ToString ());
		}
	}

	[Fact]
	public void ChallanPanelOpensAndCloses(){
		Do ("click LogicController.ChallanButton");
		Assert.True (logic.challanPanel.activeSelf);
		Do ("click LogicController.CloseChallanPanelButton");
		Assert.False (logic.challanPanel.activeSelf);
	}

	[Fact]
	public void LevelsLoadWithTimeRunning(){
		Do ("click UIController.PauseMenu PauseMenu", "wait 0.3", "click UIController.LoadLevel Garage");
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("ConsoliAds.ShowInterstitial 2", Logged ());
		Do ("wait 0.9");
		// The load comes between 0.9 and 1.1 s after the click.
		Assert.DoesNotContain ("Application.LoadLevel Garage", Logged ());
		Do ("wait 0.2");
		Assert.Contains ("Application.LoadLevel Garage", Logged ());
		Do ("click UIController.LoadLevelWithLoading Loading");
		Assert.NotNull (GameObject.Find ("Loading"));
		Assert.Contains ("Application.LoadLevel Level", Logged ());
		Do ("click UIController.PauseMenu PauseMenu", "wait 0.3", "click UIController.Restart");
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("Application.LoadLevel Level", Logged ());
		// Even when only 0.1 s passes between pausing and the load, the load still happens within
		// 1.1 s.
		Do ("click UIController.PauseMenu PauseMenu", "wait 0.1", "click UIController.LoadLevel Garage", "wait 1.1");
		Assert.Contains ("Application.LoadLevel Garage", Logged ());
	}

	[Fact]
	public void PauseStopsTheClockAndCoroutinesUntilResume(){
		Do ("wait 3.1", "click UIController.PauseMenu PauseMenu");
		Assert.NotNull (GameObject.Find ("PauseMenu"));
		Assert.Contains ("ConsoliAds.ShowInterstitial 3", Logged ());
		Do ("wait 0.3");
		// With timeScale 0, Run adds nothing to the clock, so no WaitForSeconds comes due and the
		// countdown stands still through the five seconds below.
		Assert.Equal (0, Time.timeScale);
		var time = logic.timeText.text;
		Do ("reach", "wait 5");
		Assert.Equal (time, logic.timeText.text);
		Assert.NotNull (Goal);
		Do ("click UIController.Resume PauseMenu");
		Assert.Null (GameObject.Find ("PauseMenu"));
		// After the resume, the reach made while paused takes effect within 2.1 s.
		Do ("wait 2.1");
		Assert.Null (Goal);
		Do ("click UIController.PauseMenu PauseMenu", "wait 0.1", "click UIController.Resume PauseMenu", "wait 0.3");
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void QuitShowsTheExitDialogAndTheAdUnlessRemoved(){
		Do ("click UIController.Quit");
		Assert.Equal (new [] { "AndroidJavaClass com.pelderix.consoligssutils.Utills.showExitDialog()", "ConsoliAds.ShowInterstitial 0" }, Logged ());
		Do ("click ConsoliPELDERIXUtills.removeAds");
		Logged ();
		Do ("click UIController.Quit");
		Assert.Equal (new [] { "AndroidJavaClass com.pelderix.consoligssutils.Utills.showExitDialog()", "Ads Are Removed. No Ads will be Shown." }, Logged ());
	}

	[Fact]
	public void PagesOpen(){
		Do ("click UIController.OpenURL https://studio.example/help", "click PrivacyPolicy.PP__PrivacyPolicy", "click ConsoliPELDERIXUtills.openRateApp");
		Assert.Equal (new [] { "Application.OpenURL https://studio.example/help", "Application.OpenURL ", "Application.OpenURL https://play.google.com/store/apps/details?id=YOUR_APP_ID" }, Logged ());
	}

	[Fact]
	public void FeedbackMailIsEscaped(){
		Do ("click ConsoliPELDERIXUtills.sendFeedbackEmail");
		Assert.Contains ("Application.OpenURL mailto:feedback@studio.example?subject=Issues%20With%3A%20Bike%20Rescue%20Platform%3A%20Android&body=Please%20Type%20Your%20Feedback%20Below", Logged ());
	}

	[Fact]
	public void AdsAndBannerShow(){
		Do ("click ConsoliPELDERIXUtills.showAd 1", "click ConsoliPELDERIXUtills.showBanner", "click ConsoliPELDERIXUtills.hideBanner");
		Assert.Equal (new [] { "ConsoliAds.ShowInterstitial 1", "ConsoliAds.ShowBanner 0", "Hiding Banner in Utils.", "ConsoliAds.HideBanner" }, Logged ());
	}

	[Fact]
	public void RemovedAdsStayRemovedAfterARestart(){
		Do ("click ConsoliPELDERIXUtills.removeAds");
		Assert.Equal (new [] { "ConsoliAds.hideAllAds", "ConsoliAds.HideBanner" }, Logged ());
		// The prefs file is not deleted before the rebuild below, so the removal has to survive
		// through that file alone.
		Assert.Equal (new [] { "RemoveAds=1" }, File.ReadAllLines ("PlayerPrefs.txt"));
		Engine.Reset ();
		Program.Build ();
		Do ("click ConsoliPELDERIXUtills.showAd 1", "click ConsoliPELDERIXUtills.showBanner");
		Assert.Equal (new [] { "Ads Are Removed. No Ads will be Shown.", "Ads Are Removed. Banner Ad will be Shown." }, Logged ());
	}

	[Fact]
	public void RewardedVideoShowsWhenLoadedEvenWithAdsRemoved(){
		Do ("click ConsoliPELDERIXUtills.showRewardedVideo");
		Assert.Contains ("AndroidJavaClass com.pelderix.consoligssutils.Utills.showToast(No Video is Availble, Please Try Later.)", Logged ());
		// The stub never loads a video on its own, so the test sets the flag.
		ConsoliAds.Instance.rewardedVideoLoaded = true;
		Do ("click ConsoliPELDERIXUtills.removeAds", "click ConsoliPELDERIXUtills.showRewardedVideo");
		Assert.Contains ("ConsoliAds.ShowRewardedVideo 4", Logged ());
	}

	[Fact]
	public void ScreensAreLoggedToBothAnalytics(){
		Do ("click ConsoliPELDERIXUtills.logScreen Garage");
		Assert.Equal (new [] { "GameAnalytics.NewDesignEvent Garage 1", "GAMEANALYTICS Loged", "Analytics.CustomEvent Garage", "UNITYANALYTICS Loged" }, Logged ());
	}
}
