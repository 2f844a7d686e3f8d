/*
 * Static wrappers that hand native device features straight to EtceteraBinding. These cover URL
 * checks, screenshots, alert dialogs, web pages, review prompts, image size, saving to the photo
 * album and the app badge count. The class holds no state, so the methods can be called in any
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// http://www.prime31.com/tut4.php?tut=1&p=1&sdk=unity 
public class EtceteraController
{    
	/// <summary>
	/// Returns the binding's answer on whether the system can open this URL.
	/// </summary>
	public static bool applicationCanOpenUrl( string url )
	{
		return EtceteraBinding.applicationCanOpenUrl( url );
	}
	
	/// <summary>
	/// The caller must run this as a coroutine; it finishes only after the binding's screenshot
	/// coroutine, started on the given MonoBehaviour, has completed.
	/// </summary>
	public static IEnumerator TakeScreenShot(MonoBehaviour mono, string filename)
	{
		// start a coroutine that waits for the end of frame before grabbing the /screenshot/ texture ref
		yield return mono.StartCoroutine(EtceteraBinding.takeScreenShot(filename));
	}
	
	public static void ShowAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
	{
		EtceteraBinding.showAlertWithTitleMessageAndButton(title, message, buttonTitle);
	}
	
	public static void ShowAlertWithTitleMessageAndButtons_IOS(string title, string message, string[] buttons)
	{
		EtceteraBinding.showAlertWithTitleMessageAndButtons(title, message, buttons);
	}
	
	public static void ShowAlertWithTitleMessageAndTwoButtons_Android(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.LogWarning("iOS doesn't support ShowAlertWithTitleMessageAndTwoButton");
	}
	
	public static void ShowWebPage(string url, bool showControls)
	{
		EtceteraBinding.showWebPage(url, showControls);
	}
	
	// [2.5.8]
	public static void AskForReview(int launchCount, int hoursBetweenPrompts, string title, string message, string iTunesAppId, bool isAmazon = false)
	{
		// Passes the launch count and hours between prompts to the binding, which uses them when
		// prompting.
		EtceteraBinding.askForReview(launchCount, hoursBetweenPrompts, title, message, iTunesAppId);
	}
	
	/// <summary>
	/// Overload that passes no launch-count or interval thresholds to the binding.
	/// </summary>
	public static void AskForReview(string title, string message, string iTunesAppId, bool isAmazon = false)
	{
		EtceteraBinding.askForReview(title, message, iTunesAppId);
	}
	
	/// <summary>
	/// The binding reports the image's width and height packed into a Vector2.
	/// </summary>
	public static Vector2 GetImageSize(string filePath)
	{
		return EtceteraBinding.getImageSize(filePath);
	}
	
	public static void SaveImageToPhotoAlbum(string filePath, string titleForAndroid = "")
	{
		EtceteraBinding.saveImageToPhotoAlbum(filePath);
	}
	
	// [2.5.8]
	public static int GetBadgeCount()
	{
		// Reads the current app badge number from the binding.
		return EtceteraBinding.getBadgeCount();
	}
	
	public static void SetBadgeCount(int badgeCount)
	{
		EtceteraBinding.setBadgeCount(badgeCount);
	}
}
