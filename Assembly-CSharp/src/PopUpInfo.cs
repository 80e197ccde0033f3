/*
 * Shows floating text over the battle canvas. Each PopUpIMG call starts a coroutine that creates a
 * Text from PrefabIMG under "BattleTextCanvas". The text follows a world transform while it grows,
 * drifts and fades out over Delay seconds. OnEnable clears leftover popups first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopUpInfo : MonoBehaviour {

	public Vector3 StartPosition;

	public float Delay;
	public float Speed;
	public float DeltaScale;

	public GameObject PrefabIMG;
	private GameObject ParentCanvas;
	public Camera UICamera;


    private void OnEnable()
    {
		ParentCanvas = GameObject.Find("BattleTextCanvas");		
		// Without includeInactive, only active Text objects are found and cleared.
		Text[] texts = ParentCanvas.GetComponentsInChildren<Text>();
		for (int i = 0; i < texts.Length; i++)
		{
			if (texts[i].gameObject.name == "PopUpMsg")
			{
				DestroyImmediate(texts[i].gameObject);
			}
		}
	}
    // Use this for initialization
    void Start () 
	{
		ParentCanvas = GameObject.Find("BattleTextCanvas");
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void PopUpIMG(string str,Color clr, Transform tra)
	{
		StartCoroutine(_PopUpIMG(str,clr,tra));
	}

	private IEnumerator _PopUpIMG(string str,Color clr,Transform tra)
	{
		// With no target given, the popup follows this component's own object.
		if (tra == null)
		{
			tra = transform;
		}

		GameObject img = Instantiate (PrefabIMG);


		// The object is destroyed after Delay seconds, the same time the fade takes to reach zero.
		Destroy(img,Delay);
		
		img.name = "PopUpMsg";
		
		Text ImgText = img.GetComponent<Text>();
		
		ImgText.text = str;
		
		ImgText.color = clr;
		
		img.transform.SetParent(ParentCanvas.transform);
		
		CanvasRenderer IMGComponent = img.GetComponent<CanvasRenderer>();
		
		IMGComponent.SetAlpha(1f);
		
		Vector3 translate = Vector3.zero;
		
		Vector3 SpeedTranslate = new Vector3(Speed,Speed,0);
		
		float BeginTime = Time.time;

		// The loop ends once alpha reaches 0, or when the destroyed object makes IMGComponent
		// compare equal to null.
		while(IMGComponent.GetAlpha() > 0)
		{
			Vector3 Scale = new Vector3(DeltaScale,DeltaScale,0);
			// Scale grows by DeltaScale per second on x and y.
			IMGComponent.transform.localScale += Scale * Time.deltaTime;

			IMGComponent.transform.position = Camera.main.WorldToScreenPoint(tra.position);
			// The text is snapped to the target's screen position each frame, then offset.
			// translate grows by Speed per frame, not per second, so drift speed depends on frame
			// rate.
			IMGComponent.transform.localPosition += StartPosition + translate;
			translate += SpeedTranslate;

			yield return 0;

			if (IMGComponent != null)
				IMGComponent.SetAlpha(1f - 1f/Delay*(Time.time - BeginTime));
			else
				break;
		}
	}

	void OnDisable()
	{
	}
}
