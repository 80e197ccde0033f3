/*
 * Drives the shader's "_Animation" float as a triangle wave over time, repeating every TimeReset
 * seconds.
 */
using UnityEngine;

public class ShaderAnimation2 : MonoBehaviour {
	public Material MaterialWithShader;

	public float				TimeReset = 60;

	public float 				SpeedAnimation = 1;

	void Awake () 
	{
		// sharedMaterial is changed directly, so every renderer using it animates together.
		MaterialWithShader = gameObject.GetComponent<MeshRenderer>().sharedMaterial;
	}

	void FixedUpdate () 
	{
		float CashVal = (Time.time % TimeReset) * 2;
		// With TimeReset 60, t = 10 gives 20, and t = 40 gives 80, folded back to 40. The peak of
		// 60 comes at t = 30.
		if(CashVal>TimeReset)
		{
			CashVal = TimeReset * 2 - CashVal;
		}
		MaterialWithShader.SetFloat("_Animation",CashVal*SpeedAnimation);


	}
}
