/*
 * Scrolls "_MainTex" upward by SpeedAnimation each fixed update on this renderer's first material.
 */
using UnityEngine;

public class ShaderAnimationOffset : MonoBehaviour {
	public Material MaterialWithShader;
	public float 					SpeedAnimation;
	private float					Currvalue;

	void OnEnable () 
	{
		// The instance is fetched again on every enable.
		MaterialWithShader = gameObject.GetComponent<MeshRenderer>().materials[0];
	}

	void FixedUpdate () 
	{
		Vector2 Offset = MaterialWithShader.GetTextureOffset("_MainTex");
		// The offset is never wrapped, so it keeps growing for as long as the component runs.
		Offset.y+=SpeedAnimation;
		MaterialWithShader.SetTextureOffset ("_MainTex",Offset);
	}
}
