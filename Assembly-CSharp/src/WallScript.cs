/*
 * Holds references to a right and a left wall object; no behaviour.
 */
using UnityEngine;

public class WallScript : MonoBehaviour {

    public GameObject RightWall,LeftWall;
	
}
