/*
 * Scrolls the vertical texture offset of "_Diffuse" on this object's first material, stepping once
 * per fixed update.
 */
using UnityEngine;

public class ShaderAnimation : MonoBehaviour {
	public Material MaterialWithShader;
	public float 					SpeedAnimation;
	private float					Currvalue;

	void Awake () 
	{
		// Reading materials gives instance copies, so only this renderer is affected.
		MaterialWithShader = gameObject.GetComponent<MeshRenderer>().materials[0];
	}

	void FixedUpdate () 
	{
		Currvalue += SpeedAnimation;
		// The offset wraps to stay below 1; speed 0.3 gives 0.3, 0.6, 0.9, then 0.2.
		Currvalue =  Currvalue % 1;
		MaterialWithShader.SetTextureOffset("_Diffuse", new Vector2(0f, Currvalue));
	}
}
