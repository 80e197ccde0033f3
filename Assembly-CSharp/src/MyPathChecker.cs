/*
 * Casts a 10-unit ray along this object's up axis against layer mask 4. If the hit collider's name
 * contains "wall" in any case, it stores that object's CubeWallActivator; otherwise it clears it.
 * GetPossibility returns that wall's Close flag, or false when there is none.
 */
using UnityEngine;

public class MyPathChecker : MonoBehaviour
{
    public CubeWallActivator CurrObj;
    public IteamManager СaughtItem;

    public bool GetPossibility()
    {
        if (CurrObj != null)
        {
            return CurrObj.Close;
        }
        return false;
    }

    public void ChekWalls()
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, transform.up);
        if (Physics.Raycast(ray, out hit, 10, 4))
        {
            if (hit.collider.name.ToLower().Contains("wall"))
            {
                CurrObj = hit.collider.gameObject.GetComponent<CubeWallActivator>();
                return;
            }
        }
        CurrObj = null;
    }
}
