/*
 * Shows one of two corner objects, depending on whether a forward raycast hits a collider whose
 * name contains "Plane". CheckOtherWallCollider runs the probe and stores the result in Close.
 * Disabling the component always switches back to the disabled corner.
 */
using UnityEngine;
using System.Collections.Generic;


public class CubeWallActivator : MonoBehaviour {
	public GameObject EnabledCorner;
	public GameObject DisabledCorner;	

	public bool Close = false;
	
	public List<Transform> Collisions = new List<Transform>();

	void Update () {


	}


	void OnDisable() {
		DisableWalls();
	}

	void EnableWall(bool isOn) {
		DisabledCorner.SetActive(false);
		EnabledCorner.SetActive(true);
	}
	
	void DisableWalls() {
		// These null checks let OnDisable run safely when the corners are unassigned.
		if(EnabledCorner != null) {
			EnabledCorner.SetActive(false);
		}

		if(DisabledCorner != null) {
			DisabledCorner.SetActive(true);
		}
	}

	public void CheckOtherWallCollider () {
		RaycastHit hit;
		Ray ray = new Ray(this.transform.position, this.transform.forward);
		// The ray reaches 10 units and tests only layer index 2, since the mask 1 << 2 equals 4.
		if (Physics.Raycast(ray, out hit, 10, 1 << 2)) 
		{	
			// A hit on a collider without "Plane" in its name is treated the same as no hit at
			// all.
			if(hit.collider.gameObject.name.Contains("Plane")) {
				EnableWall(true);
				Close = true;
			}else {
				DisableWalls();
				Close = false;
			}
		}else {
			DisableWalls();
			Close = false;
		}
	}
}
