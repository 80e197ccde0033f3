// The host's part of the game: the objects that the game's scene and prefabs would hold, made in code. Art is a
// blank placeholder; what the scripts depend on (names, layers, positions, array lengths, which panels start
// active, the buttons' onClick targets) is set here explicitly.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static TalvoVo.Example.SceneKit;

namespace TalvoVo.Example
{
	public partial class Scene
	{
		/// <summary>Distance between two tiles of a cube (and the size of one block).</summary>
		public const int Tile = 30;

		/// <summary>How far the player stands above the face it walks on.</summary>
		public const float PlayerHeight = 2f;

		/// <summary>Where the camera sits in front of the cube.</summary>
		public const float CameraDistance = 260f;

		public TheBoss Boss;
		public PlayerControll Player;
		public HPControll Hud;
		public Camera Camera;
		public CameraManager CameraManager;
		public MainMenu Menu;
		public MapManager Map;
		public CityPoint[] CityPoints;
		public PathOfSamurai Pos;
		public POSButtonActivator PosButton;
		public LiveManager Lives;
		public AdManager Ads;
		public MySoomlaStore Store;
		public StageCompletePanel Complete;
		public GameObject CityCanvas;
		public GameObject Prefabs;

		/// <summary>Every button by name, as the player would find it on the screen.</summary>
		public readonly List<Button> Buttons = new List<Button>();

		Button B(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, string label = null)
		{
			var b = Btn(name, parent, onClick, label);
			Buttons.Add(b);
			return b;
		}

		/// <summary>Builds the whole scene; the engine runs it from the next frame on.</summary>
		public static Scene Build()
		{
			var s = new Scene();
			EngineHost.Load(s.BuildAll);
			return s;
		}

		void BuildAll()
		{
			// Prefabs live under one asset root: copied by Instantiate, never run themselves.
			Prefabs = EngineHost.Prefab(new GameObject("Prefabs"));

			var bossGo = new GameObject("Boss");
			Boss = bossGo.AddComponent<TheBoss>();
			Boss.SoundSource = bossGo.AddComponent<AudioSource>();

			var audioGo = new GameObject("AudioManager");
			var audio = audioGo.AddComponent<AudiomanagerScript>();
			audio.Loot = new[] { Clip("Loot0"), Clip("Loot1") };
			audio.DeltaPitch = 0.05f;
			Fill(audio);
			Boss.AudioManager = audio;

			BuildCamera();
			BuildUi();
			BuildPlayer();
			BuildHud();
			BuildMap();
			BuildCity();
			BuildPos();
			BuildMenu();
			BuildPools();
			BuildBackground();
			BuildBoss();
		}

		void BuildBoss()
		{
			Boss.Map = Map;
			Boss.LiveManager = Lives;
			Boss.CubePrefabs = new[] { BuildCubePrefab(3), BuildCubePrefab(4), BuildCubePrefab(5) };
			Boss.PlayersSkins = new[] { new Mesh { name = "Jack" }, new Mesh { name = "Jill" } };
			Boss.SkinDefault = new Texture { name = "SkinDefault" };
			Boss.Skin8Bit = new Texture { name = "Skin8Bit" };
		}

		void BuildCamera()
		{
			var pivot = new GameObject("CameraPivot");
			var camGo = Obj("Main Camera", pivot, new Vector3(0, -20, -CameraDistance));
			camGo.tag = "MainCamera";
			Camera = camGo.AddComponent<Camera>();
			Camera.fieldOfView = 60;
			camGo.AddComponent<EnableCameraDepthInForward>();
			var lod = camGo.AddComponent<LODManager>();
			lod.HighLOD = 0;
			lod.LowLOD = 1;
			CameraManager = camGo.AddComponent<CameraManager>();
			CameraManager.Music = camGo.AddComponent<AudioSource>();
			CameraManager.HelpObject = new GameObject("CameraHelp");
			CameraManager.Boss = Boss;
			CameraManager.SpeedRotateCam = 4000;
			CameraManager.DistToCube = CameraDistance;

			var galo = Obj("GaloInfo", Prefabs);
			galo.AddComponent<GaloInfo>().InfoText = Child<TextMesh>("Text", galo);
			Box(galo, new Vector3(20, 10, 1), true);
			CameraManager.GaloInfo = galo;
			Boss.TheCamera = CameraManager;
		}

		GameObject canvas;

		void BuildUi()
		{
			canvas = new GameObject("Canvas");
			var battle = Obj("BattleTextCanvas", canvas);
			Add<RectTransform>(battle);

			var cloud = Obj("CloudIcon", canvas);
			cloud.AddComponent<Animator>();
			cloud.AddComponent<CloudAnimation>();

			var skin = Panel("SkinChosePanel", canvas, false);
			B("Jack", skin, () => Boss.ChooseSkin(1));
			B("Jill", skin, () => Boss.ChooseSkin(2));
			Boss.SkinChosePanel = skin;
		}
	}
}
