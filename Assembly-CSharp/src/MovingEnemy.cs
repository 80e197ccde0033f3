/*
 * Drives one enemy on the cube. OnEnable finds the TheBoss component and its loaded cube. MoveTo
 * picks a direction toward a target tile, jumps onto the neighbour that Scan reports for that
 * direction, and lets the tile below act on the enemy. LookingForNearest supplies targets by type
 * and falls back to the tile under the player. After each move the shared material is tinted by
 * comparing the player's energy with this enemy's.
 */
using UnityEngine; 
using System.Collections.Generic;

public class MovingEnemy : MonoBehaviour {


	  public TheBoss Boss;
	  public GameObject TheCube;
	  public ItemsScan Scan;
	  public int Energy;
	  public float Boundary;
	  public float TranslateToUp;
	  public MeshRenderer Mesh;


	// Use this for initialization
		void OnEnable () {
			// Both lookups use GameObject.Find, so an object named exactly Boss must exist when
			// the enemy is enabled. TheCube is read only here and is not refreshed later.
			Boss = GameObject.Find("Boss").GetComponent<TheBoss>();
			TheCube = GameObject.Find("Boss").GetComponent<TheBoss>().CubeDidLoaded;

			
	   }
	   
	   /// <summary>
	   /// With player false, returns the tile of the requested type that is closest in world
	   /// distance. If no tile of that type exists, it recurses with player true, which ignores the
	   /// type and returns the first tile whose PlayerIsAbove is set, or null.
	   /// </summary>
	   public IteamManager LookingForNearest (IteamManager.TypeOfIteam ItemManagerType , bool player  = false) {
		 IteamManager[] iteamManagers = TheCube.GetComponentsInChildren<IteamManager>();
			if(!player) {
				
				List<IteamManager> ItemsOfType = new List<IteamManager>();
				
				for(int it = 0; it<iteamManagers.Length ; it++ )
				{
					if(iteamManagers[it].IteamType == ItemManagerType)
					{
						ItemsOfType.Add(iteamManagers[it]);
					}
				}
				
				// This starting bound means a tile farther than 99999 units is never chosen.
				float minDist = 99999;
				IteamManager NearestIteam = null;
				
				foreach(IteamManager iteam in ItemsOfType)
				{
					if(minDist > Vector3.Distance(this.transform.position , iteam.transform.position))
					{
						minDist = Vector3.Distance(this.transform.position , iteam.transform.position);
						NearestIteam = iteam;
						
					}
				}
				
				if(NearestIteam != null)
				{
					return NearestIteam;
				}
				else  
				{
					return LookingForNearest(IteamManager.TypeOfIteam.Energy,true);
				}
			}
		

			else {

				// When several tiles report PlayerIsAbove, the order of the
				// GetComponentsInChildren array decides which one is returned.
				for(int it = 0; it<iteamManagers.Length ; it++ )
				{
					if(iteamManagers[it].PlayerIsAbove)
					{
						return iteamManagers[it];
					}
				}
				
				return null;
			}
	   
  }

	public void  LookToBelow() {
		    RaycastHit Hit;
			Ray Ray = new Ray(this.transform.position , -this.transform.up);
			// Casts 50 units along the enemy's own down axis, on all layers, and hands this enemy
			// to DoActionWithEnemy on the hit object.
			if (Physics.Raycast(Ray, out Hit, 50)) 	
			{
				var iteamManager = Hit.collider.gameObject.GetComponent<IteamManager>();
				iteamManager.DoActionWithEnemy(this);
			}

	}
	public void MoveTo(IteamManager target) {
		var AroundItem = Scan.ScanNearestItems ();
		string contact = string.Empty; 

			
			if(target != null){

			// InverseTransformPoint moves the target into the enemy's local space, so x and z
			// become offsets along its own right and forward axes.
			Vector3 localTarget = transform.InverseTransformPoint(target.transform.position);

			// Only one axis is used, and x is checked first. With Boundary 0.5 and an offset of
			// (2, 0, -3), contact becomes Left even though z is larger. If both offsets are within
			// ±Boundary, contact stays empty and the enemy does not move.
			if(localTarget.x > Boundary) contact = "Left";
			else if(localTarget.x < -Boundary) contact = "Right";
			else if(localTarget.z > Boundary) contact = "Down";
			else if(localTarget.z < -Boundary) contact = "Up";
					
			// The move happens only when Scan has a neighbour under that key. The enemy copies
			// that tile's position and rotation, then rises by TranslateToUp along its new up
			// axis.
			if(contact != string.Empty && AroundItem.ContainsKey(contact)) 
			{
				transform.position =  AroundItem[contact].transform.position;
				this.transform.rotation = AroundItem[contact].transform.rotation;
				this.transform.Translate(Vector3.up *  TranslateToUp);			
			}						
			// The tile below is triggered whether or not the enemy moved.
			LookToBelow();
			}else {
				print("energy not found");
				LookToBelow();
			}

		// The colour is blue when the player's energy is strictly higher and red otherwise,
		// including on a tie. sharedMaterial is the material asset itself, so every renderer using
		// it changes colour too.
		if(Boss.Player.Energy > Energy)
				Mesh.sharedMaterial.SetColor("_Diffuse" , Color.blue);
			else
				Mesh.sharedMaterial.SetColor("_Diffuse" , Color.red);

	}
}
