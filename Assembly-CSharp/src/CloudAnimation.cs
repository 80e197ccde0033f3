/*
 * The cloud-sync icon. Its Animator is kept in CloudAnimator when it wakes, and TalvoVoProtocol
 * sends it the triggers Open, Load, Save, Success and Unsuccess.
 */
using UnityEngine;

public class CloudAnimation : MonoBehaviour
{
	public static Animator CloudAnimator;

	void Awake()
	{
		CloudAnimator = GetComponent<Animator>();
	}
}
