/*
 * Runs an endless loop of timed missions: it picks a random briefing, shows it for three seconds,
 * then spawns the matching mission prefab and starts a one-second countdown. Each frame, Update
 * shows the clock, points two arrows at the spawned mission's Agent and polls its MissionComplete
 * flag. A completed mission leads to NewMission and a timeout leads to WaitForNextMission. Both
 * add to a win or loss tally held in on-screen label text, request an interstitial ad and call
 * Missions again after thirteen seconds. The field mission_number ties together the briefing, time
 * limit, prefab, tag and tally label for the current mission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LogicController : MonoBehaviour {

	public Text missionText;

	public Text timeText;

	/// <summary>
	/// Index of the current mission, drawn in Missions; it selects the entry in missions, times and
	/// missionsPref, the Mission tag and the tally label.
	/// </summary>
	int mission_number;

	/// <summary>
	/// Seconds left. TimeCountDown decrements it and Update displays it.
	/// </summary>
	int time;

	List<string> missions = new List<string>();

	List<int> times = new List<int>();

	public GameObject missionPanel;

	public GameObject missionComplete;

	public GameObject missionFailed;

	public PoliceLights bikeSiren;

	public Image bustedFill;

	GameObject spawnedMission;

	/// <summary>
	/// Set when a result arrives and cleared by the next Missions call; while it is true, Update
	/// shows dashes instead of the time and hides the arrows.
	/// </summary>
	bool missionOver;

	public List<GameObject> missionsPref = new List<GameObject>();

	public GameObject challanButton;

	public GameObject challanPanel;

	public GameObject closeChallanPanelButton;

	public Text noParking;

	public Text hitAndRun;

	public Text overspeeding;

	public Text crossedRedLine;

	public Text trafficJam;

	public Text onewayLane;

	public Transform arrow;

	public Transform arrow_2;

	/// <summary>
	/// Words of each tally label, refreshed every frame by SplitStrings; word 0 is the win count
	/// and word 2 is the loss count.
	/// </summary>
	string[] noParkingString;

	string[] hitAndRunString;

	string[] overspeedingString;

	string[] crossedRedLineString;

	string[] trafficJamString;

	string[] onewayLaneString;

	/// <summary>
	/// Scratch values reparsed from the label text on every result, so the running totals live in
	/// the labels, not in these fields.
	/// </summary>
	int hit_run_win_count;

	int no_parking_win_count;

	int crossed_redline_win_count;

	int overspeeding_win_count;

	int traffic_jam_win_count;

	int oneway_lane_win_count;

	int hit_run_loss_count;

	int no_parking_loss_count;

	int crossed_redline_loss_count;

	int overspeeding_loss_count;

	int traffic_jam_loss_count;

	int oneway_lane_loss_count;

	void Awake(){
		
	}

	void Start(){

		arrow.gameObject.SetActive(false);

		arrow_2.gameObject.SetActive(false);

		// Briefings are indexed by mission_number, in parallel with times and missionsPref.
		missions.Add("Boooom! Car is busted, reach on time and rescue the drivers");
		missions.Add("Bridge is broken fly your bike and rescue the civilians");
		missions.Add("There is an accident on a bridge, fly your bike and reach on the spot and clear the path.");
		missions.Add("Red car is parking in a wrong place. Catch him!");
		missions.Add("Fly your bike and reach at the bridge to rescue the people who stuck there.");

		// Time limits in seconds, one per mission index.
		times.Add(80);
		times.Add(90);
		times.Add(120);
		times.Add(100);
		times.Add(120);
		times.Add(140);

		Missions();
	}
	void Update(){
		if (missionOver == true) {
			timeText.text = "Time : --/--";

			arrow.gameObject.SetActive(false);

			arrow_2.gameObject.SetActive(false);
		}
		else
			timeText.text = "Time : " + time;

		// spawnedMission stays null until offMissionPanel spawns the first mission, so the pointers
		// stay hidden during the opening panel.
		if (spawnedMission != null) {

			// Polled every frame; MissionComplete sets isComplete two seconds after the player
			// enters the mission's trigger.
			if (spawnedMission.GetComponentInChildren<MissionComplete> ().isComplete == true) {
				DestroyMissions ();
				StartCoroutine (NewMission ());
			}
			arrow.gameObject.SetActive(true);

			arrow_2.gameObject.SetActive(true);

			// Both arrows aim at the spawned mission's child named Agent.
			arrow.LookAt(spawnedMission.transform.Find("Agent"));

			arrow_2.LookAt(spawnedMission.transform.Find("Agent"));
		}

		// Re-split every frame so the tally arrays match the labels before a win or loss rewrites
		// them.
		SplitStrings ();

	}

	void TimeCountDown(){
		// Runs once a second from offMissionPanel's InvokeRepeating. At zero it stops its own
		// repetition, removes the mission and counts a loss.
		time--;
		if(time <= 0){
			CancelInvoke ("TimeCountDown");
			timeText.text = string.Empty;
			DestroyMissions ();
			StartCoroutine (WaitForNextMission ());
		}
	}

	void Missions(){
		// The integer overload of Random.Range excludes its upper bound, so with five briefings
		// the index is 0 to 4.
		mission_number = UnityEngine.Random.Range (0, missions.Count);

		// The briefing panel stays up for three seconds, until offMissionPanel spawns the mission
		// and starts the clock.
		missionPanel.SetActive (true);
		StartCoroutine (offMissionPanel());
		missionText.text = missions [mission_number];
		// This chain has the same effect as time = times[mission_number] for indices 0 to 5.
		if(mission_number == 0){
			time = times [0];
		}else if(mission_number == 1){
			time = times [1];
		}else if(mission_number == 2){
			time = times [2];
		}else if(mission_number == 3){
			time = times [3];
		}else if(mission_number == 4){
			time = times [4];
		}else if(mission_number == 5){
			time = times [5];
		}
		bikeSiren.activeLight = true;
		missionOver = false;
	}

	void DestroyMissions(){

		// Removes a cloned button found by its name, then the object tagged Mission plus
		// mission_number + 1; for example, index 2 removes Mission3.
		Destroy (GameObject.Find ("Item[Button](Clone)"));

		switch (mission_number) {
		case 0:
			#region hit_and_run_mission
			Destroy (GameObject.FindGameObjectWithTag ("Mission1"));
			break;
			#endregion
		case 1:
			#region no_parking_mission
			Destroy (GameObject.FindGameObjectWithTag ("Mission2"));
			break;
			#endregion
		case 2:
			#region crossed_the_redline_mission
			Destroy (GameObject.FindGameObjectWithTag ("Mission3"));
			break;
			#endregion
		case 3:
			#region overspeeding_mission
			Destroy (GameObject.FindGameObjectWithTag ("Mission4"));
			break;
			#endregion
		case 4:
			#region oneway_lane_mission
			Destroy (GameObject.FindGameObjectWithTag ("Mission5"));
			break;
			#endregion
		case 5:
			#region traffic_jam_mission
			Destroy (GameObject.FindGameObjectWithTag ("Mission6"));
			break;
			#endregion
		}

	}

	void SplitStrings(){


		hitAndRunString = hitAndRun.text.Split (' ');

		noParkingString = noParking.text.Split (' ');

		crossedRedLineString = crossedRedLine.text.Split (' ');

		overspeedingString = overspeeding.text.Split (' ');

		trafficJamString = trafficJam.text.Split (' ');

		onewayLaneString = onewayLane.text.Split (' ');
	}

	/// <summary>
	/// Rebuilds the current mission's label from its three space-separated words by incrementing
	/// word 0 on "win" or word 2 on "loss". For example, "2 - 5" becomes "3 - 5" after a win and "2
	/// - 5" becomes "2 - 6" after a loss. int.Parse throws if that word is not a number, and any
	/// other argument leaves the labels alone.
	/// </summary>
	void SetTextToSplitedStrings(string win_or_loss){

		if (win_or_loss.Equals ("win")) {
			if (mission_number == 0) {
				hit_run_win_count = int.Parse (hitAndRunString [0]);
				++hit_run_win_count;
				hitAndRun.text = hit_run_win_count + " " + hitAndRunString [1] + " " + hitAndRunString [2];
			}

			else if (mission_number == 1) {
				no_parking_win_count = int.Parse (noParkingString [0]);
				++no_parking_win_count;
				noParking.text = no_parking_win_count + " " + noParkingString [1] + " " + noParkingString [2];
			} else if (mission_number == 2) {
				crossed_redline_win_count = int.Parse (crossedRedLineString [0]);
				++crossed_redline_win_count;
				crossedRedLine.text = crossed_redline_win_count + " " + crossedRedLineString [1] + " " + crossedRedLineString [2];
			} 
			else if (mission_number == 3) {
				overspeeding_win_count = int.Parse (overspeedingString [0]);
				++overspeeding_win_count;
				overspeeding.text = overspeeding_win_count + " " + overspeedingString [1] + " " + overspeedingString [2];
			} else if (mission_number == 4) {
				oneway_lane_win_count = int.Parse (onewayLaneString [0]);
				++oneway_lane_win_count;
				onewayLane.text = oneway_lane_win_count + " " + onewayLaneString [1] + " " + onewayLaneString [2];
			} else if (mission_number == 5) {
				traffic_jam_win_count = int.Parse (trafficJamString [0]);
				++traffic_jam_win_count;
				trafficJam.text = traffic_jam_win_count + " " + trafficJamString [1] + " " + trafficJamString [2];
			}
		} 
		else if (win_or_loss.Equals ("loss")) {
			if (mission_number == 0) {
				hit_run_loss_count = int.Parse (hitAndRunString [2]);
				++hit_run_loss_count;
				hitAndRun.text = hitAndRunString [0] + " " + hitAndRunString [1] + " " + hit_run_loss_count;
			}

			else if (mission_number == 1) {
				no_parking_loss_count = int.Parse (noParkingString [2]);
				++no_parking_loss_count;
				noParking.text = noParkingString [0] + " " + noParkingString [1] + " " + no_parking_loss_count;
			} else if (mission_number == 2) {
				crossed_redline_loss_count = int.Parse (crossedRedLineString [2]);
				++crossed_redline_loss_count;
				crossedRedLine.text = crossedRedLineString [0] + " " + crossedRedLineString [1] + " " + crossed_redline_loss_count;
			} 
			else if (mission_number == 3) {
				overspeeding_loss_count = int.Parse (overspeedingString [2]);
				++overspeeding_loss_count;
				overspeeding.text = overspeedingString [0] + " " + overspeedingString [1] + " " + overspeeding_loss_count;
			} else if (mission_number == 4) {
				oneway_lane_loss_count = int.Parse (onewayLaneString [2]);
				++oneway_lane_loss_count;
				onewayLane.text = onewayLaneString [0] + " " + onewayLaneString [1] + " " + oneway_lane_loss_count;
			} else if (mission_number == 5) {
				traffic_jam_loss_count = int.Parse (trafficJamString [2]);
				++traffic_jam_loss_count;
				trafficJam.text = trafficJamString [0] + " " + trafficJamString [1] + " " + traffic_jam_loss_count;
			}
		}
	}

	void ShowUnityAd(){
	}

	/// <summary>
	/// Loss path: it counts the loss, shows the failed panel after 2 s, requests interstitial 5
	/// after 1 more, hides the panel 2 s later and starts the next mission 8 s after that.
	/// </summary>
	IEnumerator WaitForNextMission(){
		missionOver = true;
		// The countdown is stopped before the delays so the clock cannot tick during the result
		// sequence.
		CancelInvoke ("TimeCountDown");
		SetTextToSplitedStrings ("loss");
		yield return new WaitForSeconds (2); 
		bikeSiren.activeLight = false;
		missionFailed.SetActive (true);
		yield return new WaitForSeconds (1);
		ConsoliAds.Instance.ShowInterstitial (5);
		yield return new WaitForSeconds (2);
		missionFailed.SetActive (false);
		yield return new WaitForSeconds (8);
		Missions ();
	}

	/// <summary>
	/// Win path with the same timing as WaitForNextMission; it also empties the busted fill and
	/// requests interstitial 4.
	/// </summary>
	IEnumerator NewMission(){
		missionOver = true;
		CancelInvoke ("TimeCountDown");
		SetTextToSplitedStrings ("win");
		yield return new WaitForSeconds (2);
		bustedFill.fillAmount = 0;
		bikeSiren.activeLight = false;
		missionComplete.SetActive (true);
		yield return new WaitForSeconds (1);
		ConsoliAds.Instance.ShowInterstitial (4);
		Debug.Log ("Mission Complete new mission wait unity ad.......");
		yield return new WaitForSeconds (2);
		missionComplete.SetActive (false);
		yield return new WaitForSeconds (8);
		Missions ();
	}

	/// <summary>
	/// After the three-second briefing, spawns missionsPref[mission_number] at this object's
	/// position with no rotation; from then on Update tracks and polls it.
	/// </summary>
	IEnumerator offMissionPanel(){
		yield return new WaitForSeconds (3);
		spawnedMission = (GameObject)Instantiate (missionsPref [mission_number], gameObject.transform.position, Quaternion.identity);
		missionPanel.SetActive (false);
		// The first tick comes one second after the spawn, then one tick per second.
		InvokeRepeating ("TimeCountDown", 1, 1);
	}

	/// <summary>
	/// The challan panel is opened and closed only through these two button handlers.
	/// </summary>
	public void ChallanButton(){
		challanPanel.SetActive (true);
	}

	public void CloseChallanPanelButton (){
		challanPanel.SetActive (false);
	}
}
