using UnityEngine;

public class exit : MonoBehaviour {

	/// <summary>
	/// The Android exit dialog, then the exit ad unless ads are removed.
	/// </summary>
	public void Exit(){
		ConsoliPELDERIXUtills.showExitAd ();
	}
}
