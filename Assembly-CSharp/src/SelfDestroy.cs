/*
 * Fades an object's mesh renderers in and out through the "_Diffuse" colour alpha, then destroys
 * the object after TimeToDestroy seconds. The timer restarts each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class SelfDestroy : MonoBehaviour
{
    public bool ThisObjectHaveToBeanimatedShader;
    /// <summary>
    /// The fraction stays below 0.5 so the fade-in and fade-out windows never overlap.
    /// </summary>
    [Range (0,0.49f)]
    public float TimeShowAndHideObj;
    public float TimeToDestroy;
    #region OnEnable
    private void OnEnable()
    {
        StartCoroutine(AnimationMethod());
    }
    #endregion
    private IEnumerator AnimationMethod()
    {
        float BeginTime = Time.time;
        // Only renderers that are active at enable time are found and animated.
        MeshRenderer[] rens = GetComponentsInChildren<MeshRenderer>();
        while (Time.time - BeginTime < TimeToDestroy)
        {
            if (ThisObjectHaveToBeanimatedShader)
            {
                // TimeToDestroy 10 with fraction 0.2 gives a 2 s fade-in where alpha = t / 2, so
                // alpha is 0.5 at 1 s.
                if (Time.time - BeginTime < TimeToDestroy * TimeShowAndHideObj)
                {
                    for (int i = 0; i < rens.Length; i++)
                    {
                        Color clr = rens[i].material.GetColor("_Diffuse");
                        clr.a = Mathf.Lerp(0, 1, (Time.time - BeginTime) / (TimeToDestroy * TimeShowAndHideObj));
                        rens[i].material.SetColor("_Diffuse", clr);
                    }
                }
                // With the same numbers, fade-out starts after 8 s and alpha = (10 - t) / 2,
                // reaching 0 at 10 s.
                if (Time.time - BeginTime > TimeToDestroy - TimeToDestroy * TimeShowAndHideObj)
                {
                    for (int i = 0; i < rens.Length; i++)
                    {
                        Color clr = rens[i].material.GetColor("_Diffuse");
                        clr.a = Mathf.Lerp(0, 1, (TimeToDestroy - (Time.time - BeginTime)) / (TimeShowAndHideObj * TimeToDestroy));
                        rens[i].material.SetColor("_Diffuse", clr);
                    }
                }
            }
            yield return 0;
        }
        // Reading renderer.material made per-renderer copies, so those copies are destroyed along
        // with the object.
        if (ThisObjectHaveToBeanimatedShader)
            for (int i = 0; i < rens.Length; i++)
                DestroyImmediate(rens[i].material);
        DestroyImmediate(gameObject);
    }
}
