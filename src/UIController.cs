/*
 * Button handlers for loading scenes, restarting, quitting, opening links and pausing. Pausing
 * starts the stop coroutine, which sets timeScale to 0 after 0.2 seconds unless Resume or
 * LoadLevel stops it first; every load resets timeScale to 1.
 */
using UnityEngine;
using System.Collections;
public class UIController : MonoBehaviour {

	public void LoadLevel(string level_name) {
		Time.timeScale=1.0f;
		// Cancels a pending pause freeze so it cannot zero timeScale after a load is requested.
		StopCoroutine ("stop");

		ConsoliAds.Instance.ShowInterstitial (2);



		// Started by name; the scene loads one second after the interstitial request.
		StartCoroutine ("sceneload", level_name);
	}

	public IEnumerator sceneload(string name)
	{

		yield return new WaitForSeconds (1);

		Application.LoadLevel (name);

	}

	public void LoadLevelWithLoading(GameObject loading) {

		Time.timeScale=1.0f;


		loading.SetActive (true);

		Application.LoadLevel ("Level");
	}

	public void Restart(){
		Time.timeScale = 1.0F;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Quit(){
		Object.FindObjectOfType<exit>().Exit();
	}

	public void OpenURL(string URL){
		Application.OpenURL (URL);
	}

	public void PauseMenu(GameObject pauseMenu)
	{
		
		pauseMenu.SetActive (true);

		StartCoroutine ("stop");
		ConsoliAds.Instance.ShowInterstitial (3);
	}

	public void Resume(GameObject pauseMenu)
	{
		pauseMenu.SetActive (false);
		StopCoroutine ("stop");
		Time.timeScale = 1.0F;
	}

	IEnumerator stop()
	{
		// WaitForSeconds uses scaled time, so this wait must end before timeScale becomes 0.
		yield return new WaitForSeconds (.2f);
		Time.timeScale = 0;
	}

}
