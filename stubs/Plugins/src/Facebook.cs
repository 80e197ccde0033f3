// A stand-in for the Facebook SDK (FB, FBResult and its delegates): sign-in and sharing. Init completes at once,
// Login signs the player in and calls back with a result, Feed takes the post and prints it.
using UnityEngine;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

/// <summary>The result handed to a callback of the SDK.</summary>
public class FBResult
{
}

public static class FB
{
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		Debug.Log("[Facebook stand-in] logged in (" + scope + ")");
		if (callback != null)
			callback(new FBResult());
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture)
	{
		Debug.Log("[Facebook stand-in] post to \"" + toId + "\": " + linkName + " " + linkCaption + "\n" + linkDescription +
			"\nlink: " + link + "\npicture: " + picture);
	}
}
