// The scene, part two: the player, its HUD, the item pools, the cube prefabs and the level-graph background.
using UnityEngine;
using UnityEngine.UI;
using static TalvoVo.Example.SceneKit;

namespace TalvoVo.Example
{
	public partial class Scene
	{
		/// <summary>The player's rotation on the work plane: its up is the plane's -z (toward the camera), its
		/// "Up" neighbour (local -z) is the plane's +y and its "Right" neighbour (local -x) the plane's +x.</summary>
		public static readonly Quaternion PlayerOnPlane = Quaternion.LookRotation(Vector3.down, new Vector3(0, 0, -1));

		/// <summary>
		/// Builds an effect prefab under the Prefabs root. It gets a SelfDestroy set to 1 s and
		/// `children` child objects named name + "Part" + i, of which only Part0 starts active. For
		/// example, Fx("FXTimer", 4) gives FXTimerPart0 to FXTimerPart3, with Part0 on and the
		/// other three off.
		/// </summary>
		GameObject Fx(string name, int children = 9)
		{
			var fx = Obj(name, Prefabs);
			var d = fx.AddComponent<SelfDestroy>();
			d.TimeToDestroy = 1f;
			for (int i = 0; i < children; i++)
				Obj(name + "Part" + i, fx).SetActive(i == 0);
			return fx;
		}

		/// <summary>
		/// Makes the player and links it both ways with Boss, so Boss must already exist. BuildHud
		/// reads Player, so this must run before it, as BuildAll does.
		/// </summary>
		void BuildPlayer()
		{
			var go = new GameObject("Player");
			// Made inactive before any component is added, so the object stays off while its
			// fields are still being filled.
			go.SetActive(false);
			go.transform.localRotation = PlayerOnPlane;
			Player = go.AddComponent<PlayerControll>();
			Player.Boss = Boss;
			// The player's starting stats, as the scene's player would carry them.
			Player.MaxHP = Player.HealthPoints = 30;
			Player.Atack = 10;
			Player.Def = 4;
			Player.Crit = 0.05f;
			Player.Dodge = 0.05f;
			Player.ComboRate = 0.1f;
			Player.Sound = go.AddComponent<AudioSource>();
			Player.Scan = go.AddComponent<ItemsScan>();
			Player.PopUp = go.AddComponent<PopUpInfo>();
			Player.PopUp.Delay = 2f;
			Player.PopUp.Speed = 1f;
			// The pop-up message prefab sits under Prefabs rather than under the player, so
			// PopUpInfo can copy it.
			var img = Obj("PopUpMsg", Prefabs);
			img.AddComponent<Text>();
			img.AddComponent<CanvasRenderer>();
			Player.PopUp.PrefabIMG = img;
			Rendered(go);
			Player.PrefabFXAtack = Fx("FXAtack");
			Player.PrefabFXAtack2 = Fx("FXAtack2");
			Player.PrefabFXAtack3 = Fx("FXAtack3");
			Player.PrefabFXAtack4 = Fx("FXAtack4");
			Player.PrefabFXAtack5 = Fx("FXAtack5");
			Player.PrefabFXCoins = Fx("FXCoins");
			Player.PrefabFXEnergy = Fx("FXEnergy");
			Player.PrefabFXHeal = Fx("FXHeal");
			Player.PrefabFXPortal = Fx("FXPortal");
			Player.PrefabFXAOEAnd2 = Fx("FXAOEAnd2");
			Player.PrefabFXLaser = Fx("FXLaser");
			Player.PrefabFXLeech = Fx("FXLeech");
			Player.PrefabFXRecharge = Fx("FXRecharge");
			// The timer effect has four parts instead of the default nine.
			Player.PrefabFXTimer = Fx("FXTimer", 4);
			Player.PrefabFXTower = Fx("FXTower");
			// Fx adds its SelfDestroy on the root, and the true argument also reaches inactive
			// parts. This raises the timer effect's lifetime from 1 s to 1000 s.
			foreach (SelfDestroy d in Player.PrefabFXTimer.GetComponentsInChildren<SelfDestroy>(true))
				d.TimeToDestroy = 1000f;
			// GetComponentsInChildren also returns the root's own Transform, so the check skips
			// the root. Only the four parts, three of them inactive, get Rendered.
			foreach (Transform part in Player.PrefabFXTimer.GetComponentsInChildren<Transform>(true))
				if (part.gameObject != Player.PrefabFXTimer)
					Rendered(part.gameObject);

			// The four wall probes: each direction has two path checkers looking along their up for a wall.
			string[] dirs = { "Up", "Down", "Left", "Right" };
			// The offsets are half a tile (Tile = 30) in the player's local frame. Up is local -z
			// and Right is local -x, as PlayerOnPlane describes.
			Vector3[] at = { new Vector3(0, 0, -15), new Vector3(0, 0, 15), new Vector3(15, 0, 0), new Vector3(-15, 0, 0) };
			for (int i = 0; i < 4; i++)
			{
				// Each probe sits a quarter tile out. For example, Up goes to (0, 0, -7.5).
				var pc = Obj(dirs[i], go, at[i] * 0.5f).AddComponent<ParentChecker>();
				// The two checkers are split 8 units across the probe's direction: along x for Up
				// and Down, along z for Left and Right. Up's First and Second land at (8, 0, -7.5)
				// and (-8, 0, -7.5) from the player.
				Vector3 side = at[i].x == 0 ? new Vector3(8, 0, 0) : new Vector3(0, 0, 8);
				pc.First = Obj("First", pc.gameObject, side).AddComponent<MyPathChecker>();
				pc.Second = Obj("Second", pc.gameObject, -side).AddComponent<MyPathChecker>();
				// They look sideways (their up) across the tile edge, toward the neighbour.
				pc.First.transform.localRotation = Quaternion.LookRotation(Vector3.up, at[i].normalized);
				// Second copies First's rotation, so both checkers of a direction look the same
				// way.
				pc.Second.transform.localRotation = pc.First.transform.localRotation;
			}
			Boss.Player = Player;
		}

		/// <summary>
		/// Needs canvas (from BuildUi), Player and Boss to exist already. Every button goes through
		/// B, so it is also listed in Buttons.
		/// </summary>
		void BuildHud()
		{
			// The in-level UI: off until a level starts.
			var ui = Obj("MyUI", canvas);
			ui.SetActive(false);
			Hud = ui.AddComponent<HPControll>();
			Hud.Boss = Boss;
			Player.HPImg = Hud;
			Boss.MyUI = ui;

			var buttons = Obj("ButtonsControll", ui);
			Hud.ButtonsControll = buttons;
			// All four move buttons pass the same container, which the lambdas read from
			// Hud.ButtonsControll at click time. Only the Up button is kept on the player.
			Player.contorllbutton = B("Up", buttons, () => Player.MoveUp(Hud.ButtonsControll));
			B("Down", buttons, () => Player.MoveDown(Hud.ButtonsControll));
			B("Left", buttons, () => Player.MoveLeft(Hud.ButtonsControll));
			B("Right", buttons, () => Player.MoveRight(Hud.ButtonsControll));

			var stats = Obj("Stats", ui);
			Hud.Value = Label("HP", stats);
			// Only the HP and Energy labels get a warning animation.
			Hud.Value.gameObject.AddComponent<WarningAnimationUI>();
			Hud.Energy = Label("Energy", stats);
			Hud.Energy.gameObject.AddComponent<WarningAnimationUI>();
			Hud.Coins = Label("Bytes", stats);
			Hud.Gold = Label("Credits", stats);
			Hud.Level = Label("Level", stats);
			Hud.AmountKilledMobs = Label("Keys", stats);
			Hud.FPSText = Label("Mission", stats);
			Hud.HpBar = BlankSlider("HpBar", stats);
			Hud.ExpBar = BlankSlider("ExpBar", stats);
			Hud.Avatar = Child<Image>("Avatar", stats);
			var combo = Obj("Combo", stats);
			Hud.ComboSliderUI = combo.AddComponent<ComboSliderUI>();
			Hud.ComboSliderUI.ComboSlider = BlankSlider("ComboSlider", combo);
			// The camera's zoom: the slider sets the field of view.
			var zoom = BlankSlider("Zoom", ui);
			zoom.minValue = 30;
			zoom.maxValue = 90;
			// The value is set before the listener is added, so building the slider does not call
			// SetZoom.
			zoom.value = Camera.fieldOfView;
			zoom.onValueChanged.AddListener(CameraManager.SetZoom);
			Hud.DebugTextUI = Label("DebugText", Obj("Debug", ui));
			// Hides the Debug parent object, not just the label, so the whole debug area starts
			// hidden.
			Hud.DebugTextUI.transform.parent.gameObject.SetActive(false);

			var abilities = Obj("Abilities", ui);
			Hud.Abilities = new Image[3];
			for (int i = 0; i < 3; i++)
			{
				// The copy gives each closure its own index. Capturing i would make every button
				// see 3 at click time. Ability1 calls UseAbility(0).
				int n = i;
				var b = B("Ability" + (i + 1), abilities, () => Player.UseAbility(n));
				Hud.Abilities[i] = b.GetComponent<Image>();
				// The ability buttons start hidden.
				b.gameObject.SetActive(false);
			}
			Hud.SpriteOfAbilities = Sprites(11);

			// Shows the main menu and hides the move buttons and itself. PanelMainMenu is assigned
			// below, which works because the lambda reads it only when clicked.
			Hud.ButtonOpenMainMenu = B("Menu", ui, () =>
			{
				Hud.PanelMainMenu.SetActive(true);
				Hud.ButtonsControll.SetActive(false);
				Hud.ButtonOpenMainMenu.SetActive(false);
			}).gameObject;
			Hud.PanelMainMenu = Panel("PanelMainMenu", ui, false);
			B("Resume", Hud.PanelMainMenu, () => Hud.CloseMainMenu());
			// Hud.InfoPlayer is created further down, and the lambda resolves it at click time.
			B("PlayerInfo", Hud.PanelMainMenu, () =>
			{
				Hud.InfoPlayer.gameObject.SetActive(true);
				Hud.InfoPlayer.UpdateInfo(Player);
			});
			// The menu is closed before the return to the city starts.
			B("ToCity", Hud.PanelMainMenu, () =>
			{
				Hud.CloseMainMenu();
				Boss.BackToCity(false);
			});
			// The sound setting is flipped and saved at once, so the choice is kept in the saved
			// progress.
			B("Sound", Hud.PanelMainMenu, () =>
			{
				Boss.PlaySounds = !Boss.PlaySounds;
				Boss.SaveProgress();
			});

			Hud.ShortMsg = Label("ShortMsg", ui);
			Hud.ShortMsg.gameObject.SetActive(false);
			Hud.ShortMsgIcon = Child<Image>("ShortMsgIcon", ui);
			Hud.ShortMsgIcon.gameObject.SetActive(false);
			Hud.PanelMissiontext = Panel("PanelMissiontext", ui, false);
			Hud.MissionText = Label("MissionText", Hud.PanelMissiontext);
			Hud.TutorialPanel = Panel("TutorialPanel", ui, false);
			// The tutorial text is created but not stored on the HUD.
			Label("TutorialText", Hud.TutorialPanel);

			// The death dialog: its buttons share a parent whose images the player's code dims.
			Hud.DialogWindow = Panel("DialogWindow", ui, false);
			Hud.DieReason = Label("DieReason", Hud.DialogWindow);
			Hud.DieRecomendation = Label("DieRecomendation", Hud.DialogWindow);
			var dialogButtons = Obj("DialogButtons", Hud.DialogWindow);
			Hud.RebirthButton = B("Rebirth", dialogButtons, () => Player.RebirthPlayer()).gameObject;
			// Takes the first Text under the Rebirth button, counting inactive ones. The button
			// must hold at least one Text, or indexing [0] throws.
			Hud.ButtonsText = Hud.RebirthButton.GetComponentsInChildren<Text>(true)[0];
			Hud.RestartButtonWhenPlayerDie = B("Restart", dialogButtons, () =>
			{
				// The dialog is hidden before the level restarts.
				Hud.DialogWindow.SetActive(false);
				Boss.RestartLevel();
			}).gameObject;
			Hud.ButtonBackLevel = B("BackLevel", dialogButtons, () =>
			{
				Hud.DialogWindow.SetActive(false);
				Boss.BackToCity(false);
			}).gameObject;
			// The dialog's own way out, always there: back to the city.
			B("GiveUp", Hud.DialogWindow, () => Boss.BackToCity(false));

			Hud.PanelModificate = Panel("PanelModificate", ui, false);
			// The three Stat labels go with the three buttons below, which call Modificate with 0
			// (attack), 1 (defense) and 2 (health).
			Hud.ModificateStats = Labels("Stat", Hud.PanelModificate, 3);
			B("Attack", Hud.PanelModificate, () => Player.Modificate(0));
			B("Defense", Hud.PanelModificate, () => Player.Modificate(1));
			B("Health", Hud.PanelModificate, () => Player.Modificate(2));

			var info = Panel("PlayerInfoPanel", ui, false);
			Hud.InfoPlayer = info.AddComponent<PlayerInfo>();
			Hud.InfoPlayer.Boss = Boss;
			Hud.InfoPlayer.AvatarsSprites = Sprites(4);
			Fill(Hud.InfoPlayer);
			B("CloseInfo", info, () => Hud.ClosePlayerInfo());

			// Both panels write into Hud, so they are built after it is set.
			BuildCompletePanel(ui);
			BuildModificatorPanels(ui);
		}

		/// <summary>
		/// Builds the stage-complete panel. Its buttons record the chosen way on as a flag and then
		/// fire the animator's Close trigger.
		/// </summary>
		void BuildCompletePanel(GameObject ui)
		{
			var go = Panel("PanelComplete", ui, false);
			Complete = go.AddComponent<StageCompletePanel>();
			Complete.TimeAnimationPerStat = 0.5f;
			Complete.PanelAnimator = go.AddComponent<Animator>();
			Complete.Window = Obj("Window", go);
			Complete.Level = Label("Level", Complete.Window);
			Complete.Exp = Label("Exp", Complete.Window);
			Complete.Energy = Label("Energy", Complete.Window);
			Complete.Coins = Label("Bytes", Complete.Window);
			Complete.FromEnergyToExp = Label("FromEnergyToExp", Complete.Window);
			Complete.FromCoinsToExp = Label("FromBytesToExp", Complete.Window);
			Complete.MovesValue = Label("Moves", Complete.Window);
			Complete.NameFields = Labels("BonusName", Complete.Window, 4);
			Complete.ValueFields = Labels("BonusValue", Complete.Window, 4);
			// Eight strings for four name fields: the same four bonuses in two languages, one set
			// after the other.
			Complete.NameFieldsValue = new[] { "Стены", "Блоки", "Разрядники", "Хакер", "Walls", "Blocks", "Towers", "Hacker" };
			Complete.WarEnergy = Complete.Energy.gameObject.AddComponent<WarningAnimationUI>();
			// The panel's animation plays until the player closes it with OK (to the city) or NextLevel.
			EngineHost.SetAnimatorState(Complete.PanelAnimator, "Campaign", "animation", 1e6f);
			EngineHost.SetAnimatorState(Complete.PanelAnimator, "1024", "animation", 1e6f);
			EngineHost.SetAnimatorState(Complete.PanelAnimator, "Close", null, 0f);
			Complete.ButtonOk = B("OK", Complete.Window, () =>
			{
				// CityTrigger is raised before Close fires. OK and NextLevel differ only in which
				// flag they set (ResetTrigger for NextLevel).
				Complete.CityTrigger = true;
				Complete.PanelAnimator.SetTrigger("Close");
			}).gameObject;
			// A Path-of-Samurai stage's ways on, shown by the game only after such a stage: this level again, the next
			// or the previous level of the path.
			Complete.AnotherLevelButton = Obj("AnotherLevel", Complete.Window);
			B("NextLevel", Complete.AnotherLevelButton, () =>
			{
				Complete.ResetTrigger = true;
				Complete.PanelAnimator.SetTrigger("Close");
			});
			// PosButton is built later, in BuildPos, and these lambdas read it only when clicked.
			B("NextPOS", Complete.AnotherLevelButton, () => PosButton.StartNextPOSLevel());
			B("PreviousPOS", Complete.AnotherLevelButton, () => PosButton.StartPreviouslyPOSLevel());
			B("Share", Complete.Window, () => Complete.ShareResult());
			Hud.PanelComplete = Complete;
			// The HUD keeps both the panel's component and its GameObject.
			Hud.CompleteStage = go;
		}

		void BuildModificatorPanels(GameObject ui)
		{
			var go = Panel("PanelModificators", ui, false);
			var mods = go.AddComponent<ModificatorUI>();
			mods.Boss = Boss;
			// There are nine Stat labels against seven labels in each value column.
			mods.Stats = Labels("Stat", go, 9);
			mods.StatsValue = Labels("StatValue", go, 7);
			mods.StatsValue2 = Labels("StatValueNow", go, 7);
			mods.SpritesType = Sprites(16);
			mods.SpritesEffect = Sprites(17);
			mods.PrefabFXRare = Fx("FXRare", 1);
			mods.PrefabFXSuperRare = Fx("FXSuperRare", 1);
			// Take and TakeUnknown both call ReplaceMod. Sell and Close both call SellMod.
			mods.ButtonChange = B("Take", go, () => mods.ReplaceMod()).gameObject;
			mods.ButtonUpgrade = B("TakeUnknown", go, () => mods.ReplaceMod()).gameObject;
			mods.ButtonSell = B("Sell", go, () => mods.SellMod()).gameObject;
			mods.ButtonClose = B("Close", go, () => mods.SellMod()).gameObject;
			Fill(mods);
			Hud.PanelModificators = mods;

			var gamble = Panel("PanelGambling", ui, false);
			var g = gamble.AddComponent<Gambling>();
			g.Boss = Boss;
			g.ButtonGamble = B("Gamble", gamble, () => g.Gamble()).gameObject;
			g.ButtonTake = B("TakeModule", gamble, () => g.TakeMod()).gameObject;
			Fill(g);
			// The gambling panel is reached through the modificator panel rather than through Hud.
			mods.PanelGambling = g;
		}

		void BuildPools()
		{
			var go = new GameObject("Pools");
			var manager = go.AddComponent<MyPoolManager>();
			// 0 energy, 1 bytes, 2 medkit, 3 file, 4 activated file, 5 portal, 6 random, 7 credits, 8 module,
			// 9-10 unused, 11 capacitor, 12 blocked, 13 tower, 14 connector, 15 hacker, 16 ability,
			// 17 + 4 * tier + strongest stat: enemies (six tiers).
			manager.Pools = new PoolCreater[17 + 24];
			for (int i = 0; i < manager.Pools.Length; i++)
			{
				string name = "Pool" + i;
				var pool = Obj(name, go);
				manager.Pools[i] = pool.AddComponent<PoolCreater>();
				manager.Pools[i].FakeInstance = new System.Collections.Generic.List<MeshRenderer>();
				// Medkits fill every free tile of a Path-of-Samurai cube (4x4x4: 96 tiles), and two such cubes stand at
				// once while the player crosses their port; the cubes of a level are full of items.
				int copies = i == 2 ? 2 * 96 : 100;
				// Pool 2 gets 192 copies and each of the other 40 gets 100, which is 4192 pooled
				// objects in all.
				manager.Pools[i].Copies = copies;
				for (int c = 0; c < copies; c++)
				{
					var copy = Obj(name, pool);
					Rendered(copy);
					Obj("Light", copy);
					// Pool 15's copies also become moving enemies, with a 5-unit boundary, lifted
					// PlayerHeight (2) above the face.
					if (i == 15)
					{
						var enemy = copy.AddComponent<MovingEnemy>();
						enemy.Scan = copy.AddComponent<ItemsScan>();
						// Reads the MeshRenderer that Rendered left on the copy. It is null if
						// Rendered added none.
						enemy.Mesh = copy.GetComponent<MeshRenderer>();
						enemy.Boundary = 5f;
						enemy.TranslateToUp = PlayerHeight;
					}
					// Each copy is switched off only after all its components are in place.
					copy.SetActive(false);
				}
			}
			Boss.PoolManagerScript = manager;
		}

		void BuildBackground()
		{
			var go = new GameObject("CubesBackground");
			var back = go.AddComponent<CubesBackground>();
			back.Boss = Boss;
			back.TimeAnimation = 1f;
			// Eight background nodes set 2000 units back, in two rows of four.
			back.Cubes = new GameObject[8];
			for (int i = 0; i < back.Cubes.Length; i++)
			{
				// x is -450, -150, 150 or 450 and y is -150 or 150, which centres the grid on the
				// origin. For example, i = 5 goes to (-150, 150, 2000).
				var node = Obj("CubeNode", go, new Vector3((i % 4) * 300 - 450, (i / 4) * 300 - 150, 2000));
				Rendered(node);
				node.AddComponent<Animator>();
				node.AddComponent<CubeNode>().Manager = back;
				node.SetActive(false);
				back.Cubes[i] = node;
			}
			var line = Obj("Line", Prefabs);
			Box(line, Vector3.one);
			var lineMesh = Obj("LineMesh", line);
			Rendered(lineMesh);
			lineMesh.AddComponent<ShaderAnimationOffset>().MaterialWithShader = Mat("Line");
			Rendered(Obj("LineGlow", line));
			back.PrefabOfLine = line;
			back.FarLine = new Shader { name = "FarLine" };
			back.NearLine = new Shader { name = "NearLine" };
			Boss.BackGroundOfCubes = back;
			Boss.FXDestruct = Fx("FXDestruct", 1);
		}

		/// <summary>
		/// A cube prefab of n×n×n blocks named "Cube" (each under its own holder at the cube's origin, with a box
		/// collider), the outer faces' tiles named "plane" (a thin collider and an IteamManager), the work plane
		/// the player stands on, and the two rotation managers with their trigger slabs.
		/// </summary>
		public GameObject BuildCubePrefab(int n)
		{
			var root = Obj("Cube" + n + "x" + n, Prefabs);
			var cubeGo = Obj("CubeInfo", root);
			var cube = cubeGo.AddComponent<CubeInfo>();
			// half is the centre of the outermost block. For n = 3 it is 30, so blocks sit at -30,
			// 0 and 30 on each axis.
			float half = (n - 1) * Tile / 2f;
			cube.CubeSize = new Vector2(n, n);
			cube.DistBetweenCubes = Tile;
			// The front face lies at -n * Tile / 2 on z, and the player stands PlayerHeight
			// further toward the camera. For n = 3 this gives (-30, -30, -47).
			cube.FirstCube = new Vector3(-half, -half, -(n * Tile / 2f + PlayerHeight));
			cube.AnimationsTime = 0.3f;
			cube.SpeedAnimatinOfConstruct = 6f;
			cube.CubeDefault = Mat("CubeDefault");
			cube.Cube8Bit = Mat("Cube8Bit");
			cube.CubeDestruct = Mat("CubeDestruct");

			var number = Obj("NumberOfFile", Prefabs);
			Child<TextMesh>("Number", number);
			Rendered(Obj("NumberMesh", number));
			// A tile's wall: a segment on each edge (layer 2, seen only by the wall probes), each looking across
			// its edge; it closes the way when the neighbouring tile's "Plane" is there, i.e. on the same face.
			var wall = Obj("Wall", Prefabs);
			var ws = wall.AddComponent<WallScript>();
			string[] sides = { "RightWall", "LeftWall", "FrontWall", "BackWall" };
			Vector3[] outward = { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
			var segments = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Each segment sits half a tile out on its edge, lifted 3, and faces outward. Its
				// 28 × 6 × 1 box leaves 1 unit clear at each corner.
				var segment = segments[i] = Obj(sides[i], wall, outward[i] * (Tile / 2f) + new Vector3(0, 3, 0));
				segment.transform.localRotation = Quaternion.LookRotation(outward[i], Vector3.up);
				segment.layer = 2;
				Box(segment, new Vector3(Tile - 2, 6, 1));
				Rendered(segment);
				var activator = segment.AddComponent<CubeWallActivator>();
				activator.EnabledCorner = Obj("EnabledCorner", segment);
				activator.DisabledCorner = Obj("DisabledCorner", segment);
			}
			// WallScript gets direct references only to the right and left segments. The front and
			// back segments exist only as children of the wall.
			ws.RightWall = segments[0];
			ws.LeftWall = segments[1];
			var healthMats = new[] { Mat("Health100"), Mat("Health70"), Mat("Health50"), Mat("Health25") };

			for (int x = 0; x < n; x++)
				for (int y = 0; y < n; y++)
					for (int z = 0; z < n; z++)
					{
						// Inner blocks are skipped, so only the shell is built: 26 blocks for n =
						// 3, 56 for n = 4 and 98 for n = 5.
						if (x > 0 && x < n - 1 && y > 0 && y < n - 1 && z > 0 && z < n - 1)
							continue;
						var holder = Obj("Block", cubeGo);
						var block = Obj("Cube", holder, new Vector3(x * Tile - half, y * Tile - half, z * Tile - half));
						Box(block, new Vector3(Tile - 2, Tile - 2, Tile - 2));
						int[] c = { x, y, z };
						for (int axis = 0; axis < 3; axis++)
							for (int sign = -1; sign <= 1; sign += 2)
							{
								// A face tile is added only where the block lies on that side's
								// boundary. A corner block gets three tiles, an edge block two and
								// a face-centre block one, giving 6n² tiles (96 for n = 4).
								if (c[axis] != (sign < 0 ? 0 : n - 1))
									continue;
								Vector3 normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
								// The tile sits half a tile out along the normal, on the block's
								// outer surface.
								var tile = Obj("plane", block, normal * (Tile / 2f));
								// Local up is the face normal. Forward is Vector3.up except on the
								// ±y faces, where it would be parallel to the normal, so
								// Vector3.forward is used there.
								tile.transform.localRotation = Quaternion.LookRotation(axis == 1 ? Vector3.forward : Vector3.up, normal);
								// The collider is thin along the normal and 28 wide across the
								// face.
								Box(tile, new Vector3(Tile - 2, 0.2f, Tile - 2));
								Rendered(tile);
								var mark = Obj("Plane", tile);
								mark.layer = 2;
								// The marker box is 26 × 6 × 26, raised 3 above the tile. This is
								// the "Plane" that a neighbouring wall segment checks for.
								Box(mark, new Vector3(Tile - 4, 6, Tile - 4)).center = new Vector3(0, 3, 0);
								Obj("Face", tile).AddComponent<FaceData>();
								// Every tile of the cube gets the same four health materials and
								// the same number and wall prefabs.
								var item = tile.AddComponent<IteamManager>();
								item.Sound = tile.AddComponent<AudioSource>();
								item.Health100 = healthMats[0];
								item.Health70 = healthMats[1];
								item.Health50 = healthMats[2];
								item.Health25 = healthMats[3];
								item.GONumberOfFile = number;
								item.Wall = wall;
							}
					}

			var plane = Obj("WorkPlane", root);
			var horizontal = Obj("HorizontRotate", root);
			cube.HorizontRotate = horizontal.AddComponent<RotationManager>();
			// The horizontal trigger slab overhangs the cube by 10 on each side (110 wide for n =
			// 3) and starts disabled.
			Box(horizontal, new Vector3(n * Tile + 20, 10, n * Tile + 20), true).enabled = false;
			var pivot = Obj("VerticalPivot", root);
			var vertical = Obj("VerticalRotate", pivot);
			// Turning 90° about z moves the slab's thin 10-unit axis onto x, so the vertical slab
			// stands upright, spanning y and z.
			vertical.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
			cube.VerticalRotate = vertical.AddComponent<RotationManager>();
			Box(vertical, new Vector3(n * Tile + 20, 10, n * Tile + 20), true).enabled = false;
			// Both rotations take 0.3 s, the same as the cube's AnimationsTime.
			cube.HorizontRotate.TheTime = cube.VerticalRotate.TheTime = 0.3f;
			return root;
		}
	}
}
