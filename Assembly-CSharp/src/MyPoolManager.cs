/*
 * Routes pooled object requests to PoolCreater pools. A pool is picked by array index when taking
 * an object, and by matching name when returning one.
 */
using UnityEngine;

public class MyPoolManager : MonoBehaviour
{
    public PoolCreater[] Pools;

    public enum TypeOfObject
    {
        Enemy = 0,
        File = 1,
        HP = 2,
        Energy = 3,
        Сoin = 4,
        Random = 5,
        Nothing = 6,
        Portal = 7
    }

    public GameObject FakeInstantiate(int type)
    {
        // type indexes Pools directly; a value outside the array throws.
        return Pools[type].GetObjectFromPool();
    }

    public void FakeDestroy(GameObject obj)
    {
        for(int i = 0; i < Pools.Length; i++)
        {
            // A returned object is matched to the first pool whose GameObject has the same name;
            // with no match it is left as is.
            if(obj.name==Pools[i].gameObject.name)
            {
                Pools[i].PutToPool(obj);
                break;
            }
        }
    }
}
