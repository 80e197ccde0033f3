/*
 * Runs a level-select globe that turns about the world origin. While the mouse is held, Update
 * rotates this object directly. After release, FixedUpdate keeps the last drag speed as decaying
 * inertia, and the nearest open CityPoint within MagnetizedBoundary of TargetObject is shown in
 * PanelLvlInfo and then centred by the PursueCityPoint coroutine. GenereatePoints opens child
 * points from the Boss access keys, sets their materials and draws line objects between open
 * neighbours; RegenereateAllPoints resets this and rebuilds it on whichever stack pair is active.
 * StartAnimationShowCity flies the map in and pursues the open point with the highest numeric
 * name. Push, PushForFixedUpdate, DontStopPursue and PursueAnimationTarget are shared between
 * Update, FixedUpdate and the coroutines to decide which of them drives the rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MapManager : MonoBehaviour
{
    public BackGroudSpace BackGroundScript;
    public Camera Cam;
    public TheBoss Boss;
    public GameObject MapPoints;
    public GameObject PrefabPoint;
    public GameObject PrefabLine;
    /// <summary>
    /// Band of Euler angles, from y (low) to x (high), that the x and z rotation must stay out of.
    /// Update moves an angle that falls inside the band just past one edge, and FixedUpdate undoes
    /// any inertia step that lands inside it.
    /// </summary>
    public Vector2 BoundaryRotation;
    public float SpeedRotateNode;
    public float SpeedRotateCam;
    /// <summary>
    /// Largest distance from TargetObject at which an open point can become the current level in
    /// FixedUpdate.
    /// </summary>
    public float MagnetizedBoundary;
    public Vector3 HidePoint;
    /// <summary>
    /// Copied into every CityPoint by GenereatePoints; ShowCity also uses it to scale the fly-in
    /// speed.
    /// </summary>
    public float AnimationSpeed;
    public Material LevelOpen;
    public Material LevelClosed;
    public Material NodeOpen;
    public Material NodeCloset;
    public Material NodeSelected;
    public Material NodeCompleted;
    public Material BackgroundMaterial;
    public GameObject PrefabOfText;
    public MapLVLActivator PanelLvlInfo;
    /// <summary>
    /// True while the button is held and no blocking panel is open. Update reads it before setting
    /// it, so direct drag rotation starts one frame after the press.
    /// </summary>
    private bool Push;
    /// <summary>
    /// Set by ShowCity so FixedUpdate does not swap its start-up pursue for the nearest point;
    /// cleared when PursueCityPoint finishes or when a drag begins.
    /// </summary>
    private bool DontStopPursue;
    private Vector2 PushPosition;
    /// <summary>
    /// Set on release and cleared while dragging; it switches on inertia and nearest-point pursue
    /// in FixedUpdate.
    /// </summary>
    private bool PushForFixedUpdate;
    /// <summary>
    /// Time of the first held frame, used to tell a tap (shorter than 0.2 s) from a drag.
    /// </summary>
    private float BeginTimeTap;
    /// <summary>
    /// The last drag deltas are kept here and reused as the inertia speed in FixedUpdate.
    /// </summary>
    private float PrevSpeedRotateY;
    private float PrevSpeedRotateX;
    public GameObject PathObject;
    public Material MaterialOfPath;
    public Material MaterialForCopy;
    public GameObject Activator;
    public GameObject LocalTarget;
    public GameObject MapPointsStack;
    public GameObject MapPointsStack2;
    public GameObject MapLinesStack;
    public GameObject MapLinesStack2;
    public GameObject TargetObject;
    /// <summary>
    /// Filled by GenereatePoints; FixedUpdate does nothing with points while it is null.
    /// </summary>
    public CityPoint[] AllPoints;
    public GameObject LevelImage;
    public GameObject LockImage;

    public void StartAnimationPursueActivLevel(CityPoint point)
    {
        StartCoroutine(PursueActivLevel(point));
    }

    public IEnumerator PursueActivLevel(CityPoint point)
    {
        // Taking only y and z leaves the point projected onto the x = 0 plane, and the sign of its
        // z picks the up vector of the final rotation.
        Vector3 targetPosition = point.transform.position;
        targetPosition.x = 0;
        Quaternion targetRotation = Quaternion.LookRotation(Activator.transform.position - LocalTarget.transform.position, targetPosition.z > 0 ? Vector3.down : Vector3.up);
        // LocalTarget is aimed first, and this object is then reparented with its world pose kept.
        // Turning LocalTarget therefore carries the whole map.
        LocalTarget.transform.rotation = Quaternion.LookRotation(targetPosition - LocalTarget.transform.position);
        transform.SetParent(LocalTarget.transform);
        float BeginTime = Time.time;
        bool Keep = true;

        if (Boss.PlaySounds)
        {
            Boss.SoundSource.Play();
        }

        while (Keep)
        {
            // Cleared every frame so that Update's drag block, which reads Push from the last
            // frame, and FixedUpdate's inertia both stay off while the animation runs.
            Push = false;
            PushForFixedUpdate = false;
            float Step = 3 * Time.deltaTime;
            // The lerp factor grows with elapsed time, so the turn speeds up as it goes. For
            // example, at 60 fps Step is 0.05, giving t = 0.025 after 0.5 s and 0.05 after 1 s.
            transform.parent.rotation = Quaternion.Lerp(transform.parent.rotation, targetRotation, (Time.time - BeginTime) * Step);
            yield return 0;
            if (Quaternion.Angle(transform.parent.rotation, targetRotation) < 0.1f)
            {
                Keep = false;
            }
        }

        if (Boss.PlaySounds)
        {
            Boss.SoundSource.Stop();
        }
        yield return 0;
        // The final rotation is set exactly, because the loop can stop up to 0.1 degree short.
        // Reparenting to LocalTarget's parent then frees the map from LocalTarget.
        transform.parent.rotation = targetRotation;
        transform.SetParent(LocalTarget.transform.parent);
    }

    private void OnEnable()
    {
    }

    public CityPoint PursueAnimationTarget;

    private void Update()
    {
        // Drag rotation runs only while no upgrade, skin or options panel is open.
        if (!Boss.Player.HPImg.PanelUpgrade.gameObject.activeSelf && !Boss.SkinChosePanel.gameObject.activeSelf && !Boss.Player.HPImg.PanelOptions2.activeSelf && Push)
        {
            // Starting a drag cancels any pursue. The point loses its selected material and its
            // spin, and the level image is hidden.
            if (PursueAnimationTarget != null)
            {
                LevelImage.SetActive(false);
                DontStopPursue = false;
                StopCoroutine("PursueCityPoint");
                // Open and completed gives NodeCompleted, open and not completed gives NodeOpen,
                // and a closed point gives NodeCloset.
                PursueAnimationTarget.GetComponent<MeshRenderer>().material = PursueAnimationTarget.LevelIsOpen ? TheBoss.MyInstance.Player.CompletedLevels.Contains(PursueAnimationTarget.NumberOfLine)
                    ? NodeCompleted : NodeOpen : NodeCloset;
                PursueAnimationTarget.StopCoroutine("RotatePoint");
                PursueAnimationTarget = null;
            }
            Vector3 Prev = transform.rotation.eulerAngles;
            // Dividing by the screen size makes the same fraction of the screen give the same turn
            // at any resolution. Vertical motion drives z, horizontal motion drives x, and y is
            // pinned to 270.
            float deltayPos = -Input.GetAxisRaw("Mouse Y") * SpeedRotateCam * Time.deltaTime / Screen.height;
            float deltaxPos = -Input.GetAxisRaw("Mouse X") * SpeedRotateCam * Time.deltaTime / Screen.width;
            Prev.z += deltayPos;
            Prev.x += deltaxPos;
            Prev.y = 270;
            // An angle within 15 degrees below x snaps just above x; anything lower in the band
            // snaps just below y. For example, with BoundaryRotation (300, 60), 290 becomes
            // 300.0001 and 100 becomes 59.9999.
            if (Prev.x <= BoundaryRotation.x && Prev.x >= BoundaryRotation.y)
            {
                Prev.x = Prev.x > BoundaryRotation.x - 15 ? BoundaryRotation.x + 0.0001f : BoundaryRotation.y - 0.0001f;
            }
            if (Prev.z <= BoundaryRotation.x && Prev.z >= BoundaryRotation.y)
            {
                Prev.z = Prev.z > BoundaryRotation.x - 15 ? BoundaryRotation.x + 0.0001f : BoundaryRotation.y - 0.0001f;
            }
            transform.rotation = Quaternion.Euler(Prev);
            // These per-frame deltas become the inertia speed once the button is released.
            PrevSpeedRotateY = deltayPos;
            PrevSpeedRotateX = deltaxPos;
            PushForFixedUpdate = false;
        }
        if (!Boss.Player.HPImg.PanelUpgrade.gameObject.activeSelf && !Boss.SkinChosePanel.gameObject.activeSelf && !Boss.Player.HPImg.PanelOptions2.activeSelf)
        {
            if (Input.GetMouseButton(0) && !Boss.Player.HPImg.PanelSkillsModificate.gameObject.activeSelf)
            {
                // BeginTimeTap is recorded only on the first held frame, while PushPosition
                // follows the pointer every frame.
                if (!Push)
                {
                    BeginTimeTap = Time.time;
                }
                Push = true;
                PushPosition = Input.mousePosition;
            }
            else
            {
                // A release counts as a tap when it comes within 0.2 s of the press and within 5
                // pixels of the last held position.
                if ((Time.time - BeginTimeTap < 0.2f) && Push && Vector3.Distance(PushPosition, Input.mousePosition) < 5)
                {
                    RaycastHit hit;
                    Ray ray = Cam.ScreenPointToRay(Input.mousePosition);
                    // Mask 256 selects only layer 8, the layer CreateLineBetween gives to map
                    // lines. The hit collider's parent must carry the CityPoint.
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, 256))
                    {
                        CityPoint point = hit.collider.gameObject.transform.parent.GetComponent<CityPoint>();
                        if (point && point.LevelIsOpen)
                        {
                        }
                    }
                }
                // On release, control passes to FixedUpdate through PushForFixedUpdate.
                Push = false;
                PushForFixedUpdate = true;
            }
        }
    }

    private void FixedUpdate()
    {
        // The large starting value lets the first point within MagnetizedBoundary win the distance
        // comparison.
        float min = 9999999;
        CityPoint TargetCityPoint = null;
        if (AllPoints != null)
        {
            for (int c = 0; c < AllPoints.Length; c++)
            {
                if (Vector3.Distance(AllPoints[c].transform.position, TargetObject.transform.position) < min && Vector3.Distance(AllPoints[c].transform.position, TargetObject.transform.position) < MagnetizedBoundary && AllPoints[c].LevelIsOpen)
                {
                    min = Vector3.Distance(AllPoints[c].transform.position, TargetObject.transform.position);
                    TargetCityPoint = AllPoints[c];
                }
            }
            // The panel is refilled only when the nearest open point changes, so the text update
            // and sound happen once per change rather than every step.
            if (TargetCityPoint != null && TargetCityPoint != PanelLvlInfo.CurrentLevel && TargetCityPoint.LevelIsOpen)
            {
                PanelLvlInfo.CurrentLevel = TargetCityPoint;
                // StrGridLevels is indexed by a column chosen by language and by the point's
                // NumberOfLine as the row.
                PanelLvlInfo.MissionDescription.text = TheBoss.MyInstance.StrGridLevels[TheBoss.MyInstance.Language == SystemLanguage.Russian ? TheBoss.LevelsCol.MissionRu : TheBoss.LevelsCol.MissionEn, PanelLvlInfo.CurrentLevel.NumberOfLine];
                PanelLvlInfo.MissionName.text = (TheBoss.MyInstance.Language == SystemLanguage.Russian ? "Уровень " : "Level ") + PanelLvlInfo.CurrentLevel.gameObject.name;
                if (PanelLvlInfo.CurrentLevel.MissionImage != null)
                {
                    PanelLvlInfo.MissionImg.sprite = PanelLvlInfo.CurrentLevel.MissionImage;
                    if (TheBoss.MyInstance.PlaySounds)
                    {
                        TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Event1);
                    }
                }
            }
        }
        if (PushForFixedUpdate)
        {
            // A newly nearest point is pursued after release unless the start-up pursue from
            // ShowCity is still locked by DontStopPursue.
            if (TargetCityPoint != PursueAnimationTarget && TargetCityPoint != null && !DontStopPursue && TargetCityPoint.LevelIsOpen)
            {
                StopCoroutine("PursueCityPoint");
                if (PursueAnimationTarget != null)
                {
                    LevelImage.SetActive(false);
                    PursueAnimationTarget.GetComponent<MeshRenderer>().material = PursueAnimationTarget.LevelIsOpen ? TheBoss.MyInstance.Player.CompletedLevels.Contains(PursueAnimationTarget.NumberOfLine)
                    ? NodeCompleted : NodeOpen : NodeCloset;
                    PursueAnimationTarget.StopCoroutine("RotatePoint");
                }
                StartAnimationPursueCityPoint(TargetCityPoint);
            }
            // Inertia rotates about the origin using the last drag speeds.
            transform.RotateAround(Vector3.zero, transform.forward, PrevSpeedRotateY);
            transform.RotateAround(Vector3.zero, transform.right, PrevSpeedRotateX);
            // If a step leaves x or z strictly inside the band (y, x), that one axis is rotated
            // back.
            if (transform.localRotation.eulerAngles.x < BoundaryRotation.x)
            {
                if (transform.localRotation.eulerAngles.x > BoundaryRotation.y)
                {
                    transform.RotateAround(Vector3.zero, transform.right, -PrevSpeedRotateX);
                }
            }
            if (transform.localRotation.eulerAngles.z < BoundaryRotation.x)
            {
                if (transform.localRotation.eulerAngles.z > BoundaryRotation.y)
                {
                    transform.RotateAround(Vector3.zero, transform.forward, -PrevSpeedRotateY);
                }
            }
            // Decaying by 0.87 per physics step takes a speed of 10 to 8.7, then 7.57, and to
            // under 1 after about 17 steps.
            PrevSpeedRotateY *= 0.87f;
            PrevSpeedRotateX *= 0.87f;
        }
    }

    public void GenereatePoints()
    {
        // The local array shadows the field and is stored into it, so FixedUpdate and ShowCity see
        // the same set.
        CityPoint[] AllPoints = GetComponentsInChildren<CityPoint>();
        this.AllPoints = AllPoints;
        List<int> AccessList = Boss.GetAccessKeysList();
        List<CityPoint> ChekedPoints = new List<CityPoint>();
        for (int c = 0; c < AllPoints.Length; c++)
        {
            // Points are only ever opened here, never closed, which is why RegenereateAllPoints
            // resets LevelIsOpen first.
            if (AccessList.Contains(AllPoints[c].KeyAccessToThisLevel))
            {
                AllPoints[c].LevelIsOpen = true;
            }
            AllPoints[c].HidePoint = HidePoint;
            AllPoints[c].Speed = AnimationSpeed;
            AllPoints[c].Boss = Boss;
            if (AllPoints[c].GetComponent<MeshRenderer>())
            {
                AllPoints[c].GetComponent<MeshRenderer>().material = AllPoints[c].LevelIsOpen ? NodeOpen : NodeCloset;
            }
            // A completed level overrides the open or closed material set just above.
            if (TheBoss.MyInstance.Player.CompletedLevels.Contains(AllPoints[c].NumberOfLine))
            {
                AllPoints[c].GetComponent<MeshRenderer>().material = NodeCompleted;
            }
            // GetComponentsInChildren includes the point's own transform, so fewer than 2 means
            // the point has no child yet. The visual point is therefore added only once across
            // rebuilds.
            if (AllPoints[c].GetComponentsInChildren<Transform>().Length < 2)
            {
                GameObject PointObject = (GameObject)Instantiate(PrefabPoint, AllPoints[c].transform.position, Quaternion.identity);
                PointObject.transform.SetParent(AllPoints[c].transform);
            }
        }
        // Lines are drawn in a second pass so that every neighbour's LevelIsOpen is already final.
        // ChekedPoints grows as each point is processed, so a line from A to B is drawn when A is
        // handled and skipped again at B.
        for (int c = 0; c < AllPoints.Length; c++)
        {
            if (AllPoints[c].LevelIsOpen)
            {
                CreateLinesOn(AllPoints[c], ref ChekedPoints);
            }
        }
    }

    public void RegenereateAllPoints()
    {
        GameObject MPS = MapPointsStack;
        GameObject MLS = MapLinesStack;

        // The second stack pair is used whenever it is active in the hierarchy.
        if (MapPointsStack2.activeInHierarchy)
        {
            MPS = MapPointsStack2;
        }
        if (MapLinesStack2.activeInHierarchy)
        {
            MLS = MapLinesStack2;
        }

        // Inactive points are included so that every point starts closed before GenereatePoints
        // reopens them.
        CityPoint[] AllPoints = MPS.GetComponentsInChildren<CityPoint>(true);
        for (int c = 0; c < AllPoints.Length; c++)
        {
            AllPoints[c].LevelIsOpen = false;
        }
        ObjFinderComponent[] ParentObjs = MLS.GetComponentsInChildren<ObjFinderComponent>(true);
        // Only objects whose names contain "Clone" are destroyed, which is the suffix Instantiate
        // gives. They are removed at once, before the rebuild runs in the same call.
        for (int c = 1; c < ParentObjs.Length; c++)
        {
            if (ParentObjs[c].gameObject.name.Contains("Clone"))
            {
                DestroyImmediate(ParentObjs[c].gameObject);
            }
        }
        GenereatePoints();
    }

    public void CreateLinesOn(CityPoint point, ref List<CityPoint> list)
    {
        // Temp drops repeated entries in point.Lines. Self-links, closed neighbours and
        // already-processed points get no line either.
        List<CityPoint> Temp = new List<CityPoint>();
        for (int c = 0; c < point.Lines.Length; c++)
        {
            if (!list.Contains(point.Lines[c]) && point.Lines[c] != point && !Temp.Contains(point.Lines[c]) && point.Lines[c].LevelIsOpen)
            {
                CreateLineBetween(point, point.Lines[c]);
                Temp.Add(point.Lines[c]);
            }
        }
        list.Add(point);
    }

    public void CreateLineBetween(CityPoint point1, CityPoint point2)
    {
        GameObject LineObject = Instantiate(PrefabLine);
        LineObject.AddComponent<ObjFinderComponent>();
        // MoveTowards by half the distance gives the midpoint, and the line is centred there.
        Vector3 StepLineForward = Vector3.MoveTowards(point1.transform.position, point2.transform.position, Vector3.Distance(point1.transform.position,
            point2.transform.position) / 2);
        Transform[] AllChildTransform = LineObject.GetComponentsInChildren<Transform>(true);
        for (int c = 0; c < AllChildTransform.Length; c++)
        {
            // Every child, including inactive ones, is put on layer 8 so that the raycast in
            // Update can hit it.
            AllChildTransform[c].gameObject.layer = 8;
        }

        LineObject.layer = 8;
        LineObject.transform.position = StepLineForward;
        LineObject.transform.LookAt(point2.transform.position);
        // Length scales with distance: points 96 units apart give a z scale of 2, and LookAt has
        // already aligned local z with the segment.
        LineObject.transform.localScale = new Vector3(0.1f, 0.1f, Vector3.Distance(point1.transform.position, point2.transform.position) / 48);
        if (MapLinesStack.activeInHierarchy)
        {
            LineObject.transform.SetParent(MapLinesStack.transform);
        }
        // If both stacks are active, the second assignment wins and the line ends up under
        // MapLinesStack2.
        if (MapLinesStack2.activeInHierarchy)
        {
            LineObject.transform.SetParent(MapLinesStack2.transform);
        }
        LineObject.layer = 8;
    }

    public void StartAnimationShowCity()
    {
        // With TotalLVL at 0, Boss's running coroutines are stopped before the map is shown.
        if (Boss.TotalLVL == 0)
        {
            Boss.StopAllCoroutines();
        }
        Boss.SoundSource.clip = Boss.AudioManager.Fly1;
        if (Boss.PlaySounds)
        {
            Boss.SoundSource.Play();
        }
        Boss.Map.gameObject.SetActive(true);
        // The rebuild must come before ShowCity, which walks AllPoints to pick the start-up
        // target.
        RegenereateAllPoints();
        StartCoroutine(ShowCity());
    }

    IEnumerator ShowCity()
    {
        Boss.Player.gameObject.SetActive(false);
        Camera.main.gameObject.GetComponent<CameraManager>().enabled = false;
        Boss.MyUI.gameObject.SetActive(false);
        CityPoint targetPointForPursue = null;

        // The fade starts from the colour the background currently shows and ends in black for the
        // second stack or blue otherwise.
        BackGroundScript.FromColor = BackGroundScript.BackGroundMaterial.material.GetColor("_Base") == Color.black ?
            BackGroudSpace.BackgroundColors.black : BackGroudSpace.BackgroundColors.blue;
        BackGroundScript.ToColor = MapPointsStack2.activeInHierarchy ?
            BackGroudSpace.BackgroundColors.black : BackGroudSpace.BackgroundColors.blue;
        BackGroundScript.StartChangeColor();


        // This object is held at its parent's origin while the parent moves forward at a speed
        // proportional to its distance from the world origin, so the approach slows down. For
        // example, 50 units away with AnimationSpeed 2 gives 10 units per second. The loop ends
        // once world z reaches -1.
        while (transform.position.z < -1f)
        {
            transform.localPosition = Vector3.zero;
            transform.parent.Translate(transform.parent.forward * Time.deltaTime * AnimationSpeed * (Vector3.Distance(transform.parent.position, Vector3.zero) / 10));
            yield return 0;
        }
        for (int c = 0; c < AllPoints.Length; c++)
        {
            double TempValPoint = 0;
            double TempValPursue = 0;
            // The first open point with a numeric name seeds the search, and any later open point
            // with a larger value replaces it. Names "3", "12" and "7" therefore pick "12".
            if (targetPointForPursue == null && Double.TryParse(AllPoints[c].name, out TempValPoint) && AllPoints[c].LevelIsOpen)
            {
                targetPointForPursue = AllPoints[c];
            }
            if (targetPointForPursue != null && Double.TryParse(AllPoints[c].name, out TempValPoint) && Double.TryParse(targetPointForPursue.name, out TempValPursue)
                && TempValPoint > TempValPursue && AllPoints[c].LevelIsOpen)
            {
                targetPointForPursue = AllPoints[c];
            }
        }
        // DontStopPursue is set so that FixedUpdate's nearest-point pursue cannot replace this one
        // until it arrives.
        if (targetPointForPursue != null && enabled)
        {
            DontStopPursue = true;
            StopCoroutine("PursueCityPoint");
            if (PursueAnimationTarget != null)
            {
                PursueAnimationTarget = null;
            }
            StartAnimationPursueCityPoint(targetPointForPursue);
        }
        // Once the flight is done, positions are reset to the origin and the map UI is shown. The
        // upgrade frame appears only when an upgrade is possible.
        PathOfSamurai._Instance.enabled = true;
        transform.parent.position = Vector3.zero;
        transform.position = Vector3.zero;
        Boss.Player.HPImg.ButtonUpgaradeOnMap.SetActive(true);
        Boss.Player.HPImg.PanelUpgrade.FrameButton.SetActive(Boss.Player.HPImg.PanelUpgrade.CanIUpgradeMyMods());
        PanelLvlInfo.gameObject.SetActive(true);
    }

    public void StartAnimationPursueCityPoint(CityPoint point)
    {
        if (point.LevelIsOpen)
        {
            // The coroutine is started by name so that the StopCoroutine("PursueCityPoint") calls
            // elsewhere can stop it. Closed points are ignored.
            StartCoroutine("PursueCityPoint", point);
        }
    }

    public IEnumerator PursueCityPoint(CityPoint point)
    {
        LevelImage.SetActive(true);
        // The lock is shown while the open-levels purchase is missing and the current panel level
        // is above 5. It is checked again on arrival, since FixedUpdate may have changed the panel
        // level meanwhile.
        LockImage.SetActive(!MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && PanelLvlInfo.CurrentLevel.NumberOfLVL > 5);
        Push = false;
        PursueAnimationTarget = point;
        PursueAnimationTarget.GetComponent<MeshRenderer>().material = NodeSelected;
        PursueAnimationTarget.StartRotatePoint();
        Vector3 offset = TargetObject.transform.position - point.transform.position;
        Vector2 dist = new Vector2(offset.x, offset.z);
        // Each frame, the map turns about the origin by 1/200 of the horizontal offset, so a z
        // offset of 40 gives -0.2 degrees. The offset shrinks as the point nears, easing the
        // motion, and the loop stops within 1 unit.
        while (dist.magnitude > 1f)
        {
            offset = TargetObject.transform.position - point.transform.position;
            dist.x = offset.x;
            dist.y = offset.z;
            yield return 0;
            transform.RotateAround(Vector3.zero, transform.forward, -offset.z / 200);
            transform.RotateAround(Vector3.zero, transform.right, -offset.x / 200);
        } 
        LockImage.SetActive(!MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && PanelLvlInfo.CurrentLevel.NumberOfLVL > 5);
        // Clearing the lock lets nearest-point pursue after release take over again.
        DontStopPursue = false;
    }

    public void ButtonActivationLevel()
    {
        if (PanelLvlInfo.CurrentLevel != null
                   && PanelLvlInfo.CurrentLevel.gameObject.activeInHierarchy)
        {
            // Levels 1 to 5 are always playable; levels above 5 need the open-levels purchase.
            if (MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && PanelLvlInfo.CurrentLevel.NumberOfLVL > 5
                || PanelLvlInfo.CurrentLevel.NumberOfLVL < 6)
            {
                if (PanelLvlInfo.CurrentLevel != null && LiveManager.Instance.HasLive)
                {
                    // One life is used to start the level. With no lives left, the city back
                    // button is shown and the ad button's click is fired instead.
                    LiveManager.Instance.UseLive();
                    PanelLvlInfo.CurrentLevel.StartAnimationHideCity(false);
                }
                else if (!LiveManager.Instance.HasLive)
                {
                    AdManager.Instance.BackButtonInCity.gameObject.SetActive(true);
                    AdManager.Instance.BackButtonInLevel.gameObject.SetActive(false);
                    AdManager.Instance.AdButton.onClick.Invoke();
                }
            }
            else if (!MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && PanelLvlInfo.CurrentLevel.NumberOfLVL > 5)
            {
                // An unbought locked level opens the store in its map variant, and disabling this
                // component stops drag and pursue while the store is shown.
                TheBoss.MyInstance.Player.HPImg.PanelLevelActivator.SetActive(false);
                TheBoss.MyInstance.Player.HPImg.PanelStore.SetActive(true);
                TheBoss.MyInstance.Player.HPImg.PanelStoreButtonMap.SetActive(true);
                TheBoss.MyInstance.Player.HPImg.PanelStoreButtonPOS.SetActive(false);
                enabled = false;
            }
        }
        else
        {
            // A missing or inactive current level shows the closed-levels panel and disables the
            // map.
            TheBoss.MyInstance.Player.HPImg.PanelLevelsClosed.SetActive(true);
            enabled = false;
            PanelLvlInfo.gameObject.SetActive(false);
        }
    }
}
