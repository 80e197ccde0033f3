/*
 * The info popup over a tapped tile. CameraManager instantiates it and calls StartAnimationShowInfo;
 * it hangs under the tile's clone (or the tile itself), so IteamManager.DeleteIteam finds it by name
 * before the clone goes back to the pool. StartAnimationHideInfo clears the tile's ShowInfo, shrinks
 * the popup and destroys it; a second call does nothing.
 */
using UnityEngine;
using System.Collections;

public class GaloInfo : MonoBehaviour
{
	public TextMesh InfoText;
	public float Height = 3f;
	public float AnimationTime = 0.2f;

	IteamManager Item;
	bool Hiding;

	public void StartAnimationShowInfo(IteamManager item, string info)
	{
		Item = item;
		InfoText.text = info;
		transform.SetParent(item.clone != null ? item.clone.transform : item.transform);
		transform.position = item.transform.position + item.transform.up * Height;
		transform.rotation = Camera.main.transform.rotation;
		StartCoroutine(Scale(Vector3.zero, transform.localScale, false));
	}

	public void StartAnimationHideInfo()
	{
		if (Hiding)
			return;
		Hiding = true;
		if (Item != null)
			Item.ShowInfo = false;
		if (!gameObject.activeInHierarchy)
		{
			Destroy(gameObject);
			return;
		}
		StopAllCoroutines();
		StartCoroutine(Scale(transform.localScale, Vector3.zero, true));
	}

	IEnumerator Scale(Vector3 from, Vector3 to, bool destroy)
	{
		float BeginTime = Time.time;
		while (Time.time - BeginTime < AnimationTime)
		{
			transform.localScale = Vector3.Lerp(from, to, (Time.time - BeginTime) / AnimationTime);
			yield return 0;
		}
		transform.localScale = to;
		if (destroy)
			Destroy(gameObject);
	}
}
