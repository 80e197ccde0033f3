/*
 * While the collider named "PointActivator" is inside this trigger, a build shadow and a
 * post-point mesh are shown, and they are hidden again on exit. On entry, POSLevel and a localized
 * level label are also pushed to POSButtonActivator's shared instance, if one exists.
 * PathOfSamurai rewrites POSLevel every frame.
 */
using UnityEngine;

public class POSPoint : MonoBehaviour {

    public int POSLevel;
    public int EnemyStartCount;
    public GameObject BuildShadow;
    public MeshRenderer PostPointPOS;
    public bool LevelIsOpen;

    void Start () {
        // These indices rely on the child order: index 0 of the transforms is this object itself,
        // so index 2 is the second descendant, and index 1 is the second renderer found.
        BuildShadow = GetComponentsInChildren<Transform>(true)[2].gameObject;
        PostPointPOS = GetComponentsInChildren<MeshRenderer>(true)[1];
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "PointActivator")
        {
            BuildShadow.SetActive(true);
            PostPointPOS.enabled = true;

            if (POSButtonActivator._Instance != null)
            {
                POSButtonActivator._Instance.POSlevel = POSLevel;
                POSButtonActivator._Instance.LevelText.text = (TheBoss.MyInstance.Language == SystemLanguage.Russian ? "Уровень " : "Level ") + POSLevel.ToString();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "PointActivator")
        {
            BuildShadow.SetActive(false);
            PostPointPOS.enabled = false;
        }
    }
}
