/*
 * Builds and animates a background graph of cubes joined by lines. GenerateLines activates a
 * random subset of prefilled cube objects and numbers and colours them from TheBoss;
 * CreateLineBetween then joins the listed pairs with line objects driven by LineBetwenCubes.
 * MoveCubeToCenter slides the whole root so a chosen cube reaches the centre, fading the lines and
 * dimming that cube afterwards. Reset restores recorded cube positions and destroys generated
 * lines, and both Reset and the move read the start positions captured once in Awake. CoupleSB
 * holds an unordered pair of cube numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CubesBackground : MonoBehaviour 
{
	#region anims
	public float TimeAnimation;
	public AnimationCurve Curve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(1, 1) });
	#endregion 
	#region DataConstruct
	#endregion 
	#region links
	public GameObject PrefabOfLine;
	public GameObject[] Cubes;
	#endregion 
	#region resouces
	private List<GameObject> listOfLoadedCubes = new List<GameObject>();
	#endregion 
	#region cache
	public TheBoss Boss;
	/// <summary>
	/// World positions of the CubeNode children, inactive ones included, recorded once in Awake;
	/// only cubes present at Awake have keys here.
	/// </summary>
	private Dictionary<GameObject, Vector3> StartPositions = new Dictionary<GameObject, Vector3>();
	private GameObject InCenter;
	/// <summary>
	/// Cube centred by the previous move and its colour before dimming; the next move fades it back
	/// in and then overwrites both.
	/// </summary>
	private MeshRenderer prevNode;
	private Color prevColorNode;
	public Shader FarLine;
	public Shader NearLine;
	#endregion 
	void Awake()
	{
		CubeNode[] Nodes = GetComponentsInChildren<CubeNode>(true);
		for (int i = 0; i < Nodes.Length; i++) 
		{
			StartPositions.Add(Nodes[i].gameObject, Nodes[i].transform.position);
		}
	}
	
	public void Reset()
	{
		this.transform.position = Vector3.zero;
		Transform[] CN = GetComponentsInChildren<Transform>(true);
		// Starts at 1 to skip the root's own Transform, which GetComponentsInChildren returns
		// first. Cubes go back to their Awake positions and are hidden; every other descendant,
		// such as a generated line, is destroyed.
		for (int i = 1; i < CN.Length; i++) 
		{
			if (CN[i].gameObject.GetComponent<CubeNode>())
			{
				CN[i].position = StartPositions[CN[i].gameObject];
				CN[i].gameObject.SetActive(false);
			}
			else
			{
				Destroy(CN[i].gameObject);
			}
		}	
	}
	
	public void StartAnimationMoveCubeToCenter(int line, CubeInfo cubeInfo, bool firstStage = false, bool tutorial = false)
	{
		cubeInfo.gameObject.SetActive(false); //чтоб не было шторка автоматом закрывалась
		StartCoroutine(MoveCubeToCenter(line, cubeInfo, firstStage, tutorial));
	}
	
	
	/// <summary>
	/// Only active CubeNodes are searched. If none has NumberOfCube equal to currLine, the move and
	/// the fades are skipped, but cubeInfo is still shown.
	/// </summary>
	IEnumerator MoveCubeToCenter(int currLine, CubeInfo cubeInfo, bool firstStage, bool tutorial = false)
	{
		Boss.Player.gameObject.SetActive(false);

		CubeNode[] cubes = this.GetComponentsInChildren<CubeNode>();
		GameObject cube = null;
		MeshRenderer node = null;
		Color nodeColor = Color.black;
		for (int i = 0; i < cubes.Length; i++) 
		{
			if (cubes[i].NumberOfCube == currLine)
			{
				cube = cubes[i].gameObject;
				node = cubes[i].gameObject.GetComponent<MeshRenderer>();
				nodeColor = node.material.GetColor("_Diffuse");
			}
		}
		if (cube!=null)
		{
			LineBetwenCubes[] lines = this.GetComponentsInChildren<LineBetwenCubes>();
						
			// Moving the root by minus the cube's recorded position puts that cube at the world
			// origin, given that the root sat at the origin with no rotation or scale when Awake
			// ran.
			Vector3 targetPosition = - StartPositions[cube];
			Vector3 startPosition = this.transform.position;
			
			float Timehide = 0.3f;
			
			for (int i = 0; i < lines.Length; i++) 
			{
				lines[i].enabled = true;
			}
			float BeginTime = Time.time;
			while (this.transform.position!=targetPosition)
			{
				// The opening window lasts 0.3*TimeAnimation seconds, but its blend factor divides
				// by 0.3 alone. With TimeAnimation 2 the window is 0.6 s and the factor reaches 1
				// at 0.3 s, taking the line remap x from 340 to 0 and, outside the first stage,
				// the line colour from black to white.
				if (Time.time-BeginTime<Timehide*TimeAnimation)
				{
					if (prevNode!=null)
						prevNode.material.SetColor("_Diffuse", Color.Lerp(Color.black, prevColorNode, ((Time.time-BeginTime)/Timehide)));
					for (int i = 0; i < lines.Length; i++) 
					{
						MeshRenderer[] meshes = lines[i].GetComponentsInChildren<MeshRenderer>(true);
						meshes[0].material.SetVector( "_Remap", Vector4.Lerp(new Vector4(340,450,0,1), new Vector4(0,450,0,1), ((Time.time-BeginTime)/Timehide)));
						if (!firstStage)
						{
							meshes[1].material.SetColor("_Diffuse", Color.Lerp(new Color(0,0,0,1), new Color(1,1,1,1), ((Time.time-BeginTime)/Timehide)));
						}
						else
						{
							meshes[1].material.SetColor("_Diffuse", new Color(0,0,0,1));							
						}
					}
				}
				// The closing window mirrors it. With TimeAnimation 2 it starts after 1.4 s; the
				// factor is (2-1.85)/0.3 = 0.5 at 1.85 s and 0 at 2 s.
				if (Time.time-BeginTime>TimeAnimation-Timehide*TimeAnimation)
				{
					for (int i = 0; i < lines.Length; i++) 
					{
						MeshRenderer[] meshes = lines[i].GetComponentsInChildren<MeshRenderer>(true);
						meshes[0].material.SetVector( "_Remap", Vector4.Lerp(new Vector4(340,450,0,1), new Vector4(0,450,0,1), ((TimeAnimation - (Time.time-BeginTime))/Timehide)));
						if (!firstStage)
						{
							meshes[1].material.SetColor("_Diffuse", Color.Lerp(new Color(0,0,0,1), new Color(1,1,1,1), ((TimeAnimation - (Time.time-BeginTime))/Timehide)));
						}
					}
				}
				
				// MoveTowards clamps at the target, so the loop ends only when the curve value
				// reaches 1; the default curve does so when elapsed equals TimeAnimation.
				this.transform.position = Vector3.MoveTowards(startPosition, targetPosition, Curve.Evaluate((Time.time-BeginTime)/TimeAnimation)*Vector3.Distance(startPosition, targetPosition));
				
				if (InCenter!=null)
				{
					
					InCenter.transform.position = Vector3.Slerp(Vector3.zero, StartPositions[InCenter], Time.time-BeginTime);
				}
				
				yield return 0;
			}	
			prevColorNode = nodeColor;
			prevNode = node;

			// Line scripts stay enabled only during the move, so their Update tracks the cubes
			// only then.
			for (int i = 0; i < lines.Length; i++) 
			{
				lines[i].enabled = false;
			}		
		}
		
		
		cubeInfo.gameObject.SetActive(true);
		cubeInfo.StartAnimationOfConstruct(tutorial);
		yield return new WaitForSeconds(1.0f);
		float BeginTime2 = Time.time;
		// After a one-second wait, the centred cube fades from its colour to black over one more
		// second.
		while (node != null && Time.time-BeginTime2<1.0f)
		{
			node.material.SetColor("_Diffuse", Color.Lerp(nodeColor, Color.black, Time.time-BeginTime2));
			yield return 0;
		}
		
	}
	
	/// <summary>
	/// Cube2's colour goes to _Color_A and cube1's to _Color_B, matching CubeA = cube2 and CubeB =
	/// cube1 below.
	/// </summary>
	public void CreateLineBetween(GameObject cube1, GameObject cube2)
	{
		GameObject line = Instantiate(PrefabOfLine);
		
		MeshRenderer rend = line.GetComponentInChildren<MeshRenderer>();

		rend.material.SetColor("_Color_B", Boss.GetColorOfCube(cube1.GetComponent<CubeNode>().NumberOfCube));
		rend.material.SetColor("_Color_A", Boss.GetColorOfCube(cube2.GetComponent<CubeNode>().NumberOfCube));
		
		Destroy(line.GetComponent<BoxCollider>());
		
		Vector3 midillePoint = Vector3.MoveTowards(cube1.transform.position, cube2.transform.position, Vector3.Distance(cube1.transform.position, cube2.transform.position)/2);
		line.transform.position = midillePoint;
		line.transform.LookAt(cube2.transform.position);
		// The z scale is distance/45: cubes 90 units apart give a z scale of 2.
		line.transform.localScale = new Vector3(1,1, Vector3.Distance(cube1.transform.position, cube2.transform.position)/45);
		line.transform.SetParent(this.transform);
		line.name = "LineFrom" + cube1.name + "To" + cube2.name;
		
		
		LineBetwenCubes script = line.AddComponent<LineBetwenCubes>();
		script.Cube1 = cube1;
		script.Cube2 = cube2;
		script.enabled = false;
		script.ColorA = rend.material.GetColor("_Color_A");
		script.ColorB = rend.material.GetColor("_Color_B");
		script.CubeA = cube2.GetComponent<CubeNode>();
		script.CubeB = cube1.GetComponent<CubeNode>();
	}
	/// <summary>
	/// The level's cube count must not exceed Cubes.Length, because picks are made without
	/// replacement and an emptied candidate list would be indexed out of range.
	/// </summary>
	public void GenerateLines(int line)
	{
		listOfLoadedCubes.Clear();
		int[] NumberOfCubes = Boss.GetNumbersOfCubesInLevel(line);
		CoupleSB[] CoupleOfCubes = Boss.GetCoupleOfCubes(line);
		
		List<GameObject> CubesdBackground = new List<GameObject>();
		for (int i = 0; i < Cubes.Length; i++) 
		{
			Cubes[i].SetActive(false);
			CubesdBackground.Add(Cubes[i]);
		}
		for (int i = 0; i < NumberOfCubes.Length; i++) 
		{
			GameObject[] allCubes = CubesdBackground.ToArray();
			int RandomIndexCube = Random.Range(0, allCubes.Length);
			listOfLoadedCubes.Add(allCubes[RandomIndexCube]);
			CubesdBackground.Remove(allCubes[RandomIndexCube]);
		}
		
		GameObject[] loadedCubes = listOfLoadedCubes.ToArray();
		for (int i = 0; i < loadedCubes.Length; i++) 
		{
			loadedCubes[i].SetActive(true);
			
			
			loadedCubes[i].name = "CubeNode_" + NumberOfCubes[i].ToString();
			
			CubeNode script = loadedCubes[i].GetComponent<CubeNode>();
			
			script.NumberOfCube = NumberOfCubes[i];
			
			script.StartAnimationrandomAnimator();
			MeshRenderer rend = script.GetComponent<MeshRenderer>();
			rend.material.SetColor("_Diffuse", Boss.GetColorOfCube(NumberOfCubes[i]));
		}
		for (int i = 0; i < CoupleOfCubes.Length; i++) 
		{
			// Find sees only active objects, so each pair number must appear in NumberOfCubes;
			// otherwise Find returns null.
			CreateLineBetween(GameObject.Find("CubeNode_" + CoupleOfCubes[i].First.ToString()), 
				GameObject.Find("CubeNode_" + CoupleOfCubes[i].Second.ToString()));
		}
		
	}
}
public class CoupleSB
{
	public int First;
	public int Second;
	public CoupleSB(int a, int b)
	{
		First = a;
		Second = b;
	}
	/// <summary>
	/// Order is ignored: (1,2) == (2,1) is true. Only the operators are defined, so Equals,
	/// Contains and dictionary lookups still compare references.
	/// </summary>
	public static bool operator == (CoupleSB obj1, CoupleSB obj2)
    {
        if ((obj1.First == obj2.First) && (obj1.Second == obj2.Second))
            return true;
        if ((obj1.First == obj2.Second) && (obj1.Second == obj2.First))
            return true;
        return false;
    }

    public static bool operator != (CoupleSB obj1, CoupleSB obj2)
    {
        if ((obj1.First == obj2.First) && (obj1.Second == obj2.Second))
            return false;
        if ((obj1.First == obj2.Second) && (obj1.Second == obj2.First))
            return false;
        return true;
    }
}
