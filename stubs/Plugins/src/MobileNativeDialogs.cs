// A stand-in for the mobile native popups plugin (MobileNativeDialog, MobileNativeRateUs): a device dialog that
// prints its title and message when shown and, on the next frame, completes with the answer the host gives
// (MobileNativeDialog.HostAnswers; YES when the host has given none).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A yes/no dialog, shown as soon as it is created.</summary>
public class MobileNativeDialog
{
	/// <summary>The answers the host gives to the dialogs, in the order they are shown.</summary>
	public static readonly Queue<MNDialogResult> HostAnswers = new Queue<MNDialogResult>();

	public Action<MNDialogResult> OnComplete = delegate { };

	public MobileNativeDialog(string title, string message)
	{
		NativePopup.Show(title, message, result => OnComplete(result));
	}
}

/// <summary>A "rate us" dialog, shown by Start.</summary>
public class MobileNativeRateUs
{
	public Action<MNDialogResult> OnComplete = delegate { };

	private readonly string title;
	private readonly string message;
	private string appleId;
	private string androidAppUrl;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void SetAppleId(string appleId)
	{
		this.appleId = appleId;
	}

	public void SetAndroidAppUrl(string androidAppUrl)
	{
		this.androidAppUrl = androidAppUrl;
	}

	public void Start()
	{
		NativePopup.Show(title, message + "\n(store page: " + androidAppUrl + ", " + appleId + ")", result => OnComplete(result));
	}
}

/// <summary>The shown dialog: completes with the host's answer on the frame after it was shown.</summary>
internal class NativePopup : MonoBehaviour
{
	private Action<MNDialogResult> complete;

	internal static void Show(string title, string message, Action<MNDialogResult> complete)
	{
		Debug.Log("[Dialog] " + title + "\n" + message);
		var popup = new GameObject("NativePopup").AddComponent<NativePopup>();
		popup.complete = complete;
	}

	private void Update()
	{
		var answers = MobileNativeDialog.HostAnswers;
		var result = answers.Count > 0 ? answers.Dequeue() : MNDialogResult.YES;
		Debug.Log("[Dialog] answer: " + result);
		Destroy(gameObject);
		complete(result);
	}
}
