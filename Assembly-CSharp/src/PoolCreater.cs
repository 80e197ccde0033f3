/*
 * Keeps a list of reusable objects, built at Awake from this object's own mesh renderers,
 * including those on inactive children, whose name equals its own. Objects are handed out from the
 * front of the list and returned to the back.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolCreater : MonoBehaviour
{
    public List<MeshRenderer> FakeInstance;
    public int Copies;
    public Material CopyMaterial;

    public GameObject Prefab;

    void Awake()
    {
        GenerateList();
    }

    void GenerateList()
    {
        MeshRenderer[] cash = GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < cash.Length; i++)
        {
            // Only renderers named exactly like the pool object count. This object's own renderer,
            // if it has one, is included too.
            if (cash[i].name == gameObject.name)
            {
                FakeInstance.Add(cash[i]);
            }
        }
    }

    public GameObject GetObjectFromPool()
    {
        // With an empty list this indexer throws. The object is given out still inactive and still
        // parented here, so the caller must place and activate it.
        GameObject outobj = FakeInstance[0].gameObject;

        FakeInstance.RemoveAt(0);

        return outobj;
    }

    public void PutToPool(GameObject obj)
    {
        FakeInstance.Add(obj.GetComponent<MeshRenderer>());
        // A returned object is re-parented, centred at the pool's origin and deactivated, ready
        // for the next request.
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(false);
    }
}
