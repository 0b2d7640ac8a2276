// Stand-in for the ConsoliAds ad SDK: there is no ad network here, so each call writes a log line
// naming the call and its index.
using UnityEngine;

public class ConsoliAds {

	public static ConsoliAds Instance = new ConsoliAds ();

	/// <summary>
	/// No video is ever loaded here; only a test's own call sets this.
	/// </summary>
	public bool rewardedVideoLoaded;

	public void ShowInterstitial(int index){
		Debug.Log ("ConsoliAds.ShowInterstitial " + index);
	}

	public void ShowBanner(int index){
		Debug.Log ("ConsoliAds.ShowBanner " + index);
	}

	public void HideBanner(){
		Debug.Log ("ConsoliAds.HideBanner");
	}

	public void hideAllAds(){
		Debug.Log ("ConsoliAds.hideAllAds");
	}

	public bool IsRewardedVideoAvailable(int index){
		Debug.Log ("ConsoliAds.IsRewardedVideoAvailable " + index);
		return rewardedVideoLoaded;
	}

	public void ShowRewardedVideo(int index){
		Debug.Log ("ConsoliAds.ShowRewardedVideo " + index);
	}
}
