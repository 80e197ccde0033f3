// A stand-in for the mobile native popups plugin (MobileNativeDialog, MobileNativeRateUs): a device dialog that
// prints its title and message when shown and completes with the answer the host gives (MobileNativeDialog.HostAnswers),
// or with YES when no answer has come within MobileNativeDialog.AnswerWaitSeconds of game time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A yes/no dialog, shown as soon as it is created.</summary>
public class MobileNativeDialog
{
	/// <summary>The answers the host gives to the dialogs, in the order they are shown.</summary>
	public static readonly Queue<MNDialogResult> HostAnswers = new Queue<MNDialogResult>();

	/// <summary>How long (game seconds) an open dialog waits for the host's answer before it completes with YES.</summary>
	public static float AnswerWaitSeconds = 5f;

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

/// <summary>The shown dialog: from the frame after it was shown, completes with the host's first answer, or with
/// YES once it has waited AnswerWaitSeconds.</summary>
internal class NativePopup : MonoBehaviour
{
	private Action<MNDialogResult> complete;
	private float shownAt;

	internal static void Show(string title, string message, Action<MNDialogResult> complete)
	{
		Debug.Log("[Dialog] " + title + "\n" + message);
		var popup = new GameObject("NativePopup").AddComponent<NativePopup>();
		popup.complete = complete;
		popup.shownAt = Time.time;
	}

	private void Update()
	{
		var answers = MobileNativeDialog.HostAnswers;
		if (answers.Count == 0 && Time.time - shownAt < MobileNativeDialog.AnswerWaitSeconds)
			return;
		var result = answers.Count > 0 ? answers.Dequeue() : MNDialogResult.YES;
		Debug.Log("[Dialog] answer: " + result);
		Destroy(gameObject);
		complete(result);
	}
}
