/*
 * Static helpers for a Unity game that show ads, open the store rating page, start a feedback
 * email and log screen views. The interstitial and banner calls first read a PlayerPrefs flag that
 * removeAds sets, and only log a message once ads are removed. Dialogs and toasts are shown by
 * calling static methods on a Java class named by fullClassName.
 */
using UnityEngine;
using System;
using GameAnalyticsSDK;
using UnityEngine.Analytics;

public class ConsoliPELDERIXUtills
{

	/// <summary>
	/// A new AndroidJavaClass is created for this name on each call that needs showExitDialog or
	/// showToast.
	/// </summary>
	static string fullClassName = "com.pelderix.consoligssutils.Utills";
	static string mainActivityClassName= "com.unity3d.player.UnityPlayerNativeActivity";

    //Function to Show Exit Ad (Full Add)
    public static void showExitAd()
    {
        AndroidJavaClass UtillClass = new AndroidJavaClass(fullClassName);
        if (UtillClass != null)
        {
            // The exit dialog is requested whether or not ads are removed; only the interstitial
            // after it depends on the flag.
            UtillClass.CallStatic("showExitDialog");
        }

        if (!areAdsRemoved())
        {
            ConsoliAds.Instance.ShowInterstitial (0);
        } else {
            Debug.Log ("Ads Are Removed. No Ads will be Shown.");
        }
    }

    //Function to Remove Ads
    public static void removeAds()
    {
		// The flag is saved across sessions, and areAdsRemoved counts only the exact value 1 as
		// removed.
		PlayerPrefs.SetInt("RemoveAds", 1);
		ConsoliAds.Instance.hideAllAds ();
        ConsoliAds.Instance.HideBanner ();
    }

    //Function to Check if Ads are Removed
    static bool areAdsRemoved()
    {
        // The default of 0 means ads still show when the key was never set.
        int isRemoved = PlayerPrefs.GetInt("RemoveAds", 0);
        if (isRemoved == 1)
        {
            return true;
        }
        else {
            return false;
        }
    }

    //Function to See Full Screen ad with Index
    public static void showAd(int index)
    {
        if (!areAdsRemoved())
        {
            ConsoliAds.Instance.ShowInterstitial(index);
        } else {
            Debug.Log ("Ads Are Removed. No Ads will be Shown.");
        }
    }

    //Function to Show Banner Add
    public static void showBanner()
    {
        if (!areAdsRemoved())
        {
            ConsoliAds.Instance.ShowBanner(0);
        } else {
            Debug.Log ("Ads Are Removed. Banner Ad will be Shown.");
        }
    }

    //Funtion to Hide Banner Ad
    public static void hideBanner()
    {
        Debug.Log ("Hiding Banner in Utils.");
        ConsoliAds.Instance.HideBanner();
    }

    //Show Rewared Video
    public static void showRewardedVideo()
    {
        // Slot 4 is both checked and shown, and when no video is ready the user gets a toast
        // instead.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(4))
           ConsoliAds.Instance.ShowRewardedVideo(4);
		else {
			AndroidJavaClass UtillClass = new AndroidJavaClass(fullClassName);
			if (UtillClass != null)
			{
				UtillClass.CallStatic("showToast" , "No Video is Availble, Please Try Later.");
			}
		}
    }

    //Function For Rating The App
    public static void openRateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    //Function For Sending Feedback Email
    public static void sendFeedbackEmail()
    {
        string email = "Please Type Your Feedback Below";
        // The subject and the body are escaped separately, so characters such as & or ? in the
        // product name don't split the mailto query.
        string subject = MyEscapeURL("Issues With: " + Application.productName + " Platform: " + Application.platform);
        email = MyEscapeURL(email);
        Application.OpenURL("mailto:" + "feedback@studio.example" + "?subject=" + subject + "&body=" + email);
    }

    public static string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into +, which mail clients show as is, so "Issues With" becomes
        // "Issues%20With".
        return WWW.EscapeURL(url).Replace("+","%20");
    }

    public static void logScreen(string screenName) {
		try {
			// Each SDK call has its own try, so a failure in GameAnalytics still lets Unity
			// Analytics run, and both "Loged" messages print even if a call failed.
			try {
				//Log to GameAnalytics
				GameAnalytics.NewDesignEvent (screenName, 1f);
			} catch (Exception) {
			}
			Debug.Log("GAMEANALYTICS Loged");
			try {
				//Log To Unity Analytics
				Analytics.CustomEvent(screenName);
			} catch(Exception) {
			}
			Debug.Log("UNITYANALYTICS Loged");
		} catch (Exception e) {
			Debug.Log("Error While Loging Screen::" + e.ToString());
		}
	}
}
