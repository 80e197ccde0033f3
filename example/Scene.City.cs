// The scene, part three: the main menu, the city map with its city points and panels, the lives, the ads, the
// store and the Path-of-Samurai map.
using UnityEngine;
using UnityEngine.UI;
using static TalvoVo.Example.SceneKit;

namespace TalvoVo.Example
{
	public partial class Scene
	{
		/// <summary>Radius of the city globe; the selected city point sits at its top, under the target.</summary>
		public const float CityRadius = 100f;

		void BuildMenu()
		{
			var go = new GameObject("MainMenu");
			go.transform.position = new Vector3(0, -20, -CameraDistance + 100);
			Menu = go.AddComponent<MainMenu>();
			Menu.Boss = Boss;
			Menu.StartCam = Camera;
			Menu.Speed = 400;
			var start = Obj("Start", go, new Vector3(0, 15, 0));
			Box(start, new Vector3(60, 20, 2));
			start.AddComponent<AudioSource>();
			var reset = Obj("Reset", go, new Vector3(0, -25, 0));
			Box(reset, new Vector3(60, 20, 2));
			reset.AddComponent<AudioSource>();
		}

		void BuildMap()
		{
			var root = new GameObject("MapRoot");
			var mapGo = Obj("Map", root);
			mapGo.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
			Map = mapGo.AddComponent<MapManager>();
			Map.Boss = Boss;
			Map.Cam = Camera;
			Map.BoundaryRotation = new Vector2(290, 70);
			Map.SpeedRotateNode = 30;
			Map.SpeedRotateCam = 2000;
			Map.MagnetizedBoundary = 80;
			Map.HidePoint = new Vector3(0, 0, -600);
			Map.AnimationSpeed = 20;
			// A city point sits three levels under the map: point / district / stack / map / map root.
			Map.MapPoints = Obj("MapPoints", mapGo);
			Map.MapPointsStack = Obj("MapPointsStack", mapGo);
			Map.MapPointsStack2 = Obj("MapPointsStack2", mapGo);
			Map.MapPointsStack2.SetActive(false);
			Map.MapLinesStack = Obj("MapLinesStack", mapGo);
			Map.MapLinesStack2 = Obj("MapLinesStack2", mapGo);
			Map.MapLinesStack2.SetActive(false);
			Obj("Lines", Map.MapLinesStack).AddComponent<ObjFinderComponent>();
			Map.TargetObject = Obj("TargetObject", root, new Vector3(0, CityRadius, 0));
			Map.LocalTarget = Obj("LocalTarget", root);
			Map.Activator = Obj("Activator", root, new Vector3(0, 0, 1));
			Map.PathObject = Obj("PathObject", root);

			var background = Obj("Background", root);
			Map.BackGroundScript = background.AddComponent<BackGroudSpace>();
			Map.BackGroundScript.BackGroundMaterial = Rendered(Obj("Sky", background));
			Map.BackGroundScript.BackGroundMaterial.material.SetColor("_Base", Color.blue);
			Map.BackGroundScript.TargetColors = new[] { Color.blue, Color.black };
			// The sky's scrolling texture and its pulsing glow.
			Map.BackGroundScript.BackGroundMaterial.gameObject.AddComponent<ShaderAnimation>().SpeedAnimation = 0.001f;
			var glow = Obj("Glow", background);
			Rendered(glow);
			glow.AddComponent<ShaderAnimation2>();

			var point = Obj("Point", Prefabs);
			var pointMesh = Obj("PointMesh", point);
			Box(pointMesh, new Vector3(10, 10, 10));
			pointMesh.layer = 8;
			Map.PrefabPoint = point;
			var line = Obj("MapLine", Prefabs);
			Box(line, Vector3.one);
			Map.PrefabLine = line;
			Fill(Map);

			// The city points: the campaign levels 1-6, each at its first line of the level table, one after another
			// on the globe; completing one opens the next. Levels above 5 need the "all levels" purchase.
			var group = Obj("District1", Map.MapPointsStack);
			Boss.LoadTables();
			int[] lines = new int[6];
			for (int row = Boss.StrGridLevels.GetLength(1) - 1; row >= 0; row--)
			{
				int level = int.Parse(Boss.StrGridLevels[TheBoss.LevelsCol.Level, row]);
				if (level >= 1 && level <= lines.Length)
					lines[level - 1] = row;
			}
			CityPoints = new CityPoint[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				var go = Obj((i + 1).ToString(), group);
				Rendered(go);
				var p = go.AddComponent<CityPoint>();
				p.NumberOfLine = lines[i];
				p.NumberOfLVL = i + 1;
				p.KeyAccessToThisLevel = i + 1;
				p.MissionImage = Spr("Mission" + (i + 1));
				p.LevelPrizes = new IteamManager.ModificatorStruct[0];
				// Around the globe's top along the map's turning axis, 12 degrees apart: the last one is 60 degrees from
				// the top, within the map's turn (BoundaryRotation, 70 degrees).
				go.transform.position = Quaternion.Euler(new Vector3(-12 * i, 0, 0)) * new Vector3(0, CityRadius, 0);
				CityPoints[i] = p;
			}
			for (int i = 0; i < lines.Length; i++)
			{
				CityPoints[i].Keys = i + 1 < lines.Length ? new[] { CityPoints[i + 1] } : new CityPoint[0];
				CityPoints[i].Lines = i + 1 < lines.Length ? new[] { CityPoints[i + 1] } : new CityPoint[0];
			}
			// The first level's prize: a basic attack program.
			var prize = new IteamManager.ModificatorStruct();
			prize.ModsKind = IteamManager.ModificatorStruct.Kind.Hard;
			prize.ModsType = IteamManager.ModificatorStruct.TypeOfMod.LogicBomb;
			prize.Name = "Logic Bomb";
			prize.AtackInc = 2;
			prize.Level = 1;
			CityPoints[0].LevelPrizes = new[] { prize };

			// The point that starts the special modes (Path of Samurai); never open on the map itself.
			var special = Obj("Special", Map.MapPointsStack);
			var staticGo = Obj("StaticCityPoint", special, new Vector3(0, -CityRadius, 0));
			Rendered(staticGo);
			var sp = staticGo.AddComponent<CityPoint>();
			sp.KeyAccessToThisLevel = -1;
			sp.Keys = new CityPoint[0];
			sp.Lines = new CityPoint[0];
			sp.LevelPrizes = new IteamManager.ModificatorStruct[0];
		}

		void BuildCity()
		{
			// The city's UI hangs under the map, so it hides with the map when a level starts.
			CityCanvas = Obj("CityCanvas", Map.gameObject);
			var city = Panel("MainCityPanel", CityCanvas, false);
			Hud.MainCityPanel = city.transform;

			var info = Panel("PanelLevelInfo", city, true);
			var lvl = info.AddComponent<MapLVLActivator>();
			lvl.PlayerCtrl = Player;
			lvl.HPCtrl = Hud;
			lvl.MissionImg = Child<Image>("MissionImage", info);
			lvl.MissionImg.sprite = Spr("Mission");
			Fill(lvl);
			B("Play", info, () => Map.ButtonActivationLevel());
			Map.PanelLvlInfo = lvl;
			Hud.PanelLevelActivator = info;

			Hud.ButtonUpgaradeOnMap = B("Upgrade", city, () => Hud.PanelUpgrade.gameObject.SetActive(true)).gameObject;
			var upgrade = Panel("PanelUpgrade", city, false);
			Hud.PanelUpgrade = upgrade.AddComponent<UpgradeModUI>();
			Hud.PanelUpgrade.Boss = Boss;
			B("UpgradeAttack", upgrade, () => Hud.PanelUpgrade.ModifyMod(0));
			B("UpgradeDefense", upgrade, () => Hud.PanelUpgrade.ModifyMod(1));
			B("CloseUpgrade", upgrade, () => Hud.PanelUpgrade.CloseWin());
			Fill(Hud.PanelUpgrade);

			var skills = Panel("PanelSkills", city, false);
			Hud.PanelSkillsModificate = skills.AddComponent<SkillsModificate>();
			Hud.PanelSkillsModificate.Crit = new[] { 0.02f, 0.03f, 0.05f };
			Hud.PanelSkillsModificate.Dodge = new[] { 0.02f, 0.03f, 0.05f };
			Hud.PanelSkillsModificate.Combo = new[] { 0.05f, 0.1f, 0.15f };
			Hud.PanelSkillsModificate.SliderSpeed = 0.05f;
			string[] groups = { "Crit", "Dodge", "Combo" };
			var groupObjects = new GameObject[3];
			for (int g = 0; g < 3; g++)
			{
				groupObjects[g] = Obj(groups[g], skills);
				for (int k = 0; k < 3; k++)
				{
					var t = Child<Toggle>("Check_" + (k + 1), groupObjects[g]);
					Label("Text", t.gameObject, groups[g] + " " + (k + 1));
				}
			}
			Hud.PanelSkillsModificate.CritButtonsGroup = groupObjects[0];
			Hud.PanelSkillsModificate.DodgeButtonsGroup = groupObjects[1];
			Hud.PanelSkillsModificate.ComboButtonsGroup = groupObjects[2];
			Hud.PanelSkillsModificate.OkButton = B("SkillsOk", skills, () => skills.SetActive(false));
			Fill(Hud.PanelSkillsModificate);

			var settings = Panel("PanelSettings", city, false);
			Hud.PanelSettingInTheCity = settings.AddComponent<SettingInTheCity>();
			Hud.PanelSettingInTheCity.DateInfo = Label("LastSave", settings);
			B("Upload", settings, () => Hud.PanelSettingInTheCity.UpLoadData());
			B("Download", settings, () => Hud.PanelSettingInTheCity.LoadData());
			B("CloseSettings", settings, () => settings.SetActive(false));
			B("Settings", city, () => settings.SetActive(true));

			Hud.PanelOptions2 = Panel("PanelOptions", city, false);
			B("Options", city, () => Hud.PanelOptions2.SetActive(true));
			B("SoundOnOff", Hud.PanelOptions2, () =>
			{
				Boss.PlaySounds = !Boss.PlaySounds;
				Boss.SaveProgress();
			});
			B("CloseOptions", Hud.PanelOptions2, () => Hud.PanelOptions2.SetActive(false));
			B("ShareGame", city, () => Complete.SharegameFromCity());

			Hud.PanelLevelsClosed = Panel("PanelLevelsClosed", city, false);
			Label("Text", Hud.PanelLevelsClosed, "Level closed");
			B("ClosedOk", Hud.PanelLevelsClosed, () =>
			{
				Hud.PanelLevelsClosed.SetActive(false);
				Map.enabled = true;
				Map.PanelLvlInfo.gameObject.SetActive(true);
			});

			// The store: the service object is always there; its panel offers "all levels".
			var storeGo = new GameObject("StoreService");
			Store = storeGo.AddComponent<MySoomlaStore>();
			Hud.PanelStore = Panel("PanelStore", city, false);
			Label("Text", Hud.PanelStore, "All levels");
			var buy = B("BuyAllLevels", Hud.PanelStore, () => Store.BuyLevels());
			buy.gameObject.AddComponent<HideByMarket>().Type = HideByMarket.Purchases.OpenLevels;
			Hud.PanelStoreButtonMap = B("StoreBack", Hud.PanelStore, () =>
			{
				Hud.PanelStore.SetActive(false);
				Hud.PanelLevelActivator.SetActive(true);
				Map.enabled = true;
			}).gameObject;
			Hud.PanelStoreButtonPOS = B("StoreBackPOS", Hud.PanelStore, () =>
			{
				Hud.PanelStore.SetActive(false);
				PathOfSamurai._Instance.enabled = true;
			}).gameObject;

			// The lives (shown in the city, re-sorted each time it shows), and the rewarded ad that regenerates one.
			var livesGo = Obj("Lives", CityCanvas);
			Lives = livesGo.AddComponent<LiveManager>();
			Lives.Lives = new LiveState[5];
			for (int i = 0; i < Lives.Lives.Length; i++)
			{
				var l = Obj("Life" + (i + 1), livesGo);
				l.AddComponent<Image>();
				Lives.Lives[i] = l.AddComponent<LiveState>();
				Lives.Lives[i].AvailableLive = Spr("Life");
				Lives.Lives[i].RegenerationLive = Spr("LifeRegeneration");
			}
			Lives.CooldownText = Label("Cooldown", livesGo);
			var adsGo = Obj("Ads", canvas);
			Ads = adsGo.AddComponent<AdManager>();
			Ads.AdWindow = Panel("AdWindow", adsGo, false);
			Label("Text", Ads.AdWindow, "Watch an ad for a life");
			Ads.AdButton = B("WatchAd", Ads.AdWindow, () => Ads.ShowAd());
			Ads.BackButtonInCity = B("AdBack", Ads.AdWindow, () => Ads.AdWindow.SetActive(false));
			Ads.BackButtonInLevel = B("AdBackToLevel", Ads.AdWindow, () => Ads.AdWindow.SetActive(false));
			Lives.RegenerateButton = B("GetLife", livesGo, () =>
			{
				Ads.AdWindow.SetActive(true);
				Ads.BackButtonInCity.gameObject.SetActive(true);
				Ads.BackButtonInLevel.gameObject.SetActive(false);
			});

			// A localized label: follows the language of the Lean localization.
			var lean = Obj("Localization", canvas).AddComponent<Lean.LeanLocalization>();
			lean.CurrentLanguage = Application.systemLanguage == SystemLanguage.Russian ? "Russian" : "English";
			var phrase = new Lean.LeanPhrase { Name = "City" };
			phrase.AddTranslation("English").Text = "City";
			phrase.AddTranslation("Russian").Text = "Город";
			lean.Phrases.Add(phrase);
			var title = Label("Title", city);
			title.gameObject.AddComponent<Lean.LeanLocalizedText>().PhraseName = "City";
		}

		void BuildPos()
		{
			var go = new GameObject("PathOfSamurai");
			// It flies in from its hiding place when shown, so the activator meets a point only once it is there.
			go.transform.position = new Vector3(0, 0, -600);
			Pos = go.AddComponent<PathOfSamurai>();
			Pos.TimeAnimation = 0.5f;
			// Shown behind the cube's place, so its colliders never come between the camera and a cube.
			Pos.ShowPosition = new Vector3(0, 0, 400);
			Pos.HidePosition = new Vector3(0, 0, -600);
			Pos.SpeedRotation = 200;
			Pos.FactorAttenuationRotation = 0.9f;
			Pos.BoundaryOfRotation = 0;
			Pos.CityMaterial = Mat("POSCity");
			Pos.CityColorMaterial = Mat("POSCityColor");
			Pos.POSPointCoordinats = new double[35];
			for (int i = 0; i < 35; i++)
			{
				Pos.POSPointCoordinats[i] = i * 360.0 / 35;
				var p = Obj("POSPoint" + (i + 1), go, Quaternion.Euler(new Vector3(i * 360f / 35, 0, 0)) * new Vector3(0, 0, -80));
				Box(p, new Vector3(8, 8, 8), true);
				Rendered(p);
				var shadow = Obj("Shadow", p);
				shadow.SetActive(false);
				Rendered(Obj("Build", shadow));
				p.AddComponent<POSPoint>();
			}
			Pos.PointActivator = Obj("PointActivator", new GameObject("POSActivatorRoot"), new Vector3(0, 0, 400 - 80));
			Box(Pos.PointActivator, new Vector3(4, 4, 4), true);

			var panel = Panel("PanelPathOfSamurai", CityCanvas, false);
			var sliderGo = Obj("POSSlider", panel);
			var slider = sliderGo.AddComponent<SliderPOS>();
			slider.POSMap = Pos;
			slider.POSSlider = BlankSlider("Slider", sliderGo);
			slider.POSSlider2 = BlankSlider("LastLevel", sliderGo);
			slider.LastLevelNumber = Label("LastLevelNumber", sliderGo);
			slider.Divider = 360f * 30;
			slider.BoundaryAcceleration = 20f;
			slider.POSMapStepRotation = 2f;
			Pos.Slider = slider;
			PosButton = Obj("POSService", canvas).AddComponent<POSButtonActivator>();
			PosButton.LevelText = Label("POSLevel", panel);
			PosButton.POSlevel = 1;
			B("StartPOS", panel, () =>
			{
				PosButton.StartPOS();
				// The level has begun (its UI is on): the path's map and panel close.
				if (Boss.MyUI.activeSelf)
				{
					Pos.gameObject.SetActive(false);
					panel.SetActive(false);
				}
			});
			B("ClosePOS", panel, () =>
			{
				Pos.gameObject.SetActive(false);
				panel.SetActive(false);
				Map.enabled = true;
				// The store that the path may have opened hid the level's panel.
				Hud.PanelLevelActivator.SetActive(true);
			});
			// Opened from the city.
			B("PathOfSamurai", Hud.MainCityPanel.gameObject, () =>
			{
				Pos.gameObject.SetActive(true);
				panel.SetActive(true);
				Map.enabled = false;
			});
			PosPanel = panel;
		}

		public GameObject PosPanel;
	}
}
