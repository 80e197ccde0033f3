/*
 * Makes a background cube appear: it shrinks to zero, then waits a random whole 0 to 4 seconds
 * with its Animator off. After that it enables the Animator and grows linearly to full size over
 * one second.
 */
using UnityEngine;
using System.Collections;

public class CubeNode : MonoBehaviour {
		
	public CubesBackground Manager;
	public int NumberOfCube;
	
	public void StartAnimationrandomAnimator()
	{
		StartCoroutine(RandomStartAnimator());
	}
	
	IEnumerator RandomStartAnimator()
	{
		transform.localScale = Vector3.zero;
		Animator anim = GetComponent<Animator>();
		anim.enabled = false;
		yield return new WaitForSeconds(Random.Range(0,5));
		anim.enabled = true;
		StartCoroutine(ScaleNode());
	}
	
	IEnumerator ScaleNode()
	{
		float TimeBegin = Time.time;
		// Lerp clamps its factor at 1, so after one second the scale equals Vector3.one exactly
		// and the loop ends.
		while(transform.localScale!=Vector3.one)
		{
			transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Time.time-TimeBegin);
			yield return 0;
		}
	}
	
}
