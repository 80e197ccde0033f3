/*
 * Keeps a line object stretched between two cubes and recolours or reshades it depending on which
 * cube is current. Update runs only while the component is enabled and re-centres, re-aims and
 * rescales the line each frame. The other methods find the line's renderer through its
 * ShaderAnimationOffset child and change its shader or its two end colours.
 */
using UnityEngine;
using System.Collections;

public class LineBetwenCubes : MonoBehaviour 
{
	public GameObject Cube1, Cube2;
	public Color ColorA;
	public Color ColorB;
	public float delimeter = 1;
	public CubeNode CubeA, CubeB;
	
 	void Update()
	{
		Vector3 midillePoint = Vector3.MoveTowards(Cube1.transform.position, Cube2.transform.position, Vector3.Distance(Cube1.transform.position, Cube2.transform.position)/2);
		transform.position = midillePoint;
		
		
		Vector3 vectorLook = Cube2.transform.position - Cube1.transform.position;
		// Aims the line's z axis from Cube1 to Cube2, with Vector3.left as the up hint.
		transform.rotation = Quaternion.LookRotation(vectorLook, Vector3.left);
		
		transform.localScale = new Vector3(1,1, Vector3.Distance(Cube1.transform.position, Cube2.transform.position)/45);
		transform.SetParent(this.transform);
		
	}
	
	public void StartAnimationCheckAndChangeColor(CubeNode currCube)
	{
		StartCoroutine(CheckAndChangeColor(currCube));
	}
	
	public void CheckAndChangeShader(CubeNode currCube, CubesBackground back)
	{
		// Lines ending at the current cube get NearLine; all other lines get FarLine.
		if (currCube == CubeA || currCube == CubeB)
		{
			MeshRenderer rend = this.GetComponentInChildren<ShaderAnimationOffset>().gameObject.GetComponent<MeshRenderer>();
			rend.material.shader = back.NearLine;
		}
		else
		{
			MeshRenderer rend = this.GetComponentInChildren<ShaderAnimationOffset>().gameObject.GetComponent<MeshRenderer>();
			rend.material.shader = back.FarLine;
		}
	}
	
	IEnumerator CheckAndChangeColor(CubeNode currCube)
	{
		string parametrinShader = string.Empty;
		// If both ends are the same cube, the CubeB check wins because it runs second.
		if (currCube == CubeA)
		{
			parametrinShader = "_Color_A";
		}
		if (currCube == CubeB)
		{
			parametrinShader = "_Color_B";
		}
		if (parametrinShader != string.Empty)
		{
			float BeginTime = Time.time;			
			MeshRenderer rend = this.GetComponentInChildren<ShaderAnimationOffset>().gameObject.GetComponent<MeshRenderer>();
			Color colorTo = (parametrinShader == "_Color_A") ? ColorA : ColorB;
			// The target is the end's colour at one sixth brightness, alpha unchanged: (0.6,0.3,0)
			// becomes (0.1,0.05,0). Over the same second, the other end fades in from black.
			colorTo.b = colorTo.b / 6;
			colorTo.g = colorTo.g / 6;
			colorTo.r = colorTo.r / 6;
			while(Time.time - BeginTime<1)
			{
				rend.material.SetColor(parametrinShader, Color.Lerp((parametrinShader == "_Color_A") ? ColorA : ColorB, colorTo, Time.time - BeginTime));
				rend.material.SetColor(((parametrinShader == "_Color_A") ? "_Color_B" : "_Color_A"), Color.Lerp(Color.black, (parametrinShader == "_Color_A") ? ColorB : ColorA, Time.time - BeginTime));
				yield return 0;
			}
		}
		else
		{
			MeshRenderer rend = this.GetComponentInChildren<ShaderAnimationOffset>().gameObject.GetComponent<MeshRenderer>();
			// Lines touching neither end fade both colours in from black, but only when the
			// material differs from the stored ColorA or ColorB.
			if (rend.material.GetColor("_Color_A") != ColorA || rend.material.GetColor("_Color_B") != ColorB)
			{
				float BeginTime = Time.time;			
				while(Time.time - BeginTime < 1)
				{
					rend.material.SetColor("_Color_A", Color.Lerp(Color.black, ColorA, Time.time - BeginTime));
					rend.material.SetColor("_Color_B", Color.Lerp(Color.black, ColorB, Time.time - BeginTime));
					yield return 0;
				}
			}
		}
	}
}
