/*
 * Holds two integer level-of-detail values set in the inspector; Awake does nothing.
 */
using UnityEngine;

public class LODManager : MonoBehaviour {
	
	public int HighLOD;
	public int LowLOD;

	void Awake () 
	{

	}
}
