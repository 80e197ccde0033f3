/*
 * The in-level HUD. It holds the counters, bars, avatar and ability slots that PlayerControll fills,
 * the four direction buttons under ButtonsControll, the death dialog, and the panels that the level
 * and the city open through it. Short messages and the mission text are shown by coroutines, so they
 * run only while the HUD is active (inside a level).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Other scripts reach this HUD as Player.HPImg. Direction buttons are found by their GameObject
/// name under ButtonsControll, so a button named anything outside Directions is ignored by both
/// button methods.
/// </summary>
public class HPControll : MonoBehaviour
{
	public TheBoss Boss;

	[Header("Счётчики")]
	public Text Value;
	public Text Energy;
	public Text Coins;
	public Text Gold;
	public Text Level;
	public Text AmountKilledMobs;
	public Text FPSText;
	public Text DebugTextUI;
	public Slider HpBar;
	public Slider ExpBar;
	public Image Avatar;
	public Image[] Abilities;
	public Sprite[] SpriteOfAbilities;
	public ComboSliderUI ComboSliderUI;

	[Header("Управление")]
	public GameObject ButtonsControll;
	public GameObject ButtonOpenMainMenu;
	public GameObject PanelMainMenu;

	[Header("Короткое сообщение")]
	public Text ShortMsg;
	public Image ShortMsgIcon;
	public float ShortMsgTime = 1.5f;
	public float ShortMsgFadeTime = 0.5f;

	[Header("Задание")]
	public GameObject PanelMissiontext;
	public Text MissionText;
	public float MissionTextTime = 5f;
	public GameObject TutorialPanel;

	[Header("Смерть")]
	public GameObject DialogWindow;
	public Text DieReason;
	public Text DieRecomendation;
	public Text ButtonsText;
	public GameObject RebirthButton;
	public GameObject RestartButtonWhenPlayerDie;
	public GameObject ButtonBackLevel;

	[Header("Панели")]
	public PlayerInfo InfoPlayer;
	public StageCompletePanel PanelComplete;
	public GameObject CompleteStage;
	public ModificatorUI PanelModificators;
	public GameObject PanelModificate;
	public Text[] ModificateStats; // 0 = атака, 1 = защита, 2 = здоровье, как в PlayerControll.Modificate

	[Header("Город")]
	public Transform MainCityPanel;
	public UpgradeModUI PanelUpgrade;
	public SkillsModificate PanelSkillsModificate;
	public SettingInTheCity PanelSettingInTheCity;
	public GameObject ButtonUpgaradeOnMap;
	public GameObject PanelLevelActivator;
	public GameObject PanelStore;
	public GameObject PanelStoreButtonMap;
	public GameObject PanelStoreButtonPOS;
	public GameObject PanelLevelsClosed;
	public GameObject PanelOptions2;

	/// <summary>
	/// The pending short message is kept in these fields because ShowShortMsg is started by name,
	/// and that form of StartCoroutine passes at most one argument.
	/// </summary>
	string MsgText;
	bool MsgImportant;
	Sprite MsgIcon;

	/// <summary>
	/// The names the direction buttons must carry; the same names are the keys of the dictionary
	/// passed to SetTextOnTheButtonContoll.
	/// </summary>
	static readonly string[] Directions = { "Up", "Down", "Left", "Right" };

	// Leaving the level stops the coroutines that would hide these.
	void OnDisable()
	{
		ShortMsg.gameObject.SetActive(false);
		ShortMsgIcon.gameObject.SetActive(false);
		PanelMissiontext.SetActive(false);
	}

	public void StartAnimationShowShortMsg(string msg, bool important = false, Sprite icon = null)
	{
		MsgText = msg;
		MsgImportant = important;
		MsgIcon = icon;
		// Started by name, so a new message stops the running one and takes its place.
		StopCoroutine("ShowShortMsg");
		StartCoroutine("ShowShortMsg");
	}

	IEnumerator ShowShortMsg()
	{
		ShortMsg.gameObject.SetActive(true);
		ShortMsg.text = MsgText;
		// The icon shows only when one is passed; without one, the sprite is cleared too.
		ShortMsgIcon.gameObject.SetActive(MsgIcon != null);
		ShortMsgIcon.sprite = MsgIcon;
		// Each message gets a fresh colour with alpha 1, so a message that replaces one in
		// mid-fade is fully opaque again. Important messages are red, the rest white.
		Color col = MsgImportant ? Color.red : Color.white;
		ShortMsg.color = col;

		// With the defaults the text stays 1.5 s, then fades over 0.5 s; 0.25 s into the fade its
		// alpha is 0.5.
		yield return new WaitForSeconds(ShortMsgTime);

		float BeginTime = Time.time;
		while (Time.time - BeginTime < ShortMsgFadeTime)
		{
			col.a = Mathf.Lerp(1f, 0f, (Time.time - BeginTime) / ShortMsgFadeTime);
			ShortMsg.color = col;
			yield return 0;
		}
		// The text is hidden rather than left at alpha 0; the next message sets its colour again.
		ShortMsg.gameObject.SetActive(false);
		ShortMsgIcon.gameObject.SetActive(false);
	}

	public void ShowMissionText(string text)
	{
		// Stopping by name restarts the timer, so new mission text always gets the full
		// MissionTextTime before the panel hides.
		StopCoroutine("ShowMission");
		StartCoroutine("ShowMission", text);
	}

	IEnumerator ShowMission(string text)
	{
		MissionText.text = text;
		PanelMissiontext.SetActive(true);
		yield return new WaitForSeconds(MissionTextTime);
		PanelMissiontext.SetActive(false);
	}

	// forbidden is PlayerControll.PosiblePath(): the names of the blocked directions run together.
	public void OffForbiddenButton(string forbidden)
	{
		// Inactive buttons are included, so their states are set even while the controls are
		// hidden.
		Button[] btns = ButtonsControll.GetComponentsInChildren<Button>(true);
		for (int i = 0; i < btns.Length; i++)
		{
			if (System.Array.IndexOf(Directions, btns[i].gameObject.name) >= 0)
			{
				// A substring test: forbidden "UpLeft" disables Up and Left and enables Down and
				// Right, and an empty string enables all four.
				btns[i].interactable = !forbidden.Contains(btns[i].gameObject.name);
			}
		}
	}

	public void SetTextOnTheButtonContoll(Dictionary<string, IteamManager> around)
	{
		Button[] btns = ButtonsControll.GetComponentsInChildren<Button>(true);
		for (int i = 0; i < btns.Length; i++)
		{
			string direction = btns[i].gameObject.name;
			if (System.Array.IndexOf(Directions, direction) < 0)
				continue;

			string label = string.Empty;
			IteamManager item;
			// A direction missing from around, a null entry or an item of another type gives an
			// empty label, which clears the old one.
			if (around.TryGetValue(direction, out item) && item != null)
			{
				switch (item.IteamType)
				{
					case IteamManager.TypeOfIteam.Enemy:
						label = item.Enemy.Level + " Lvl";
						break;
					case IteamManager.TypeOfIteam.Energy:
						label = "+" + item.EnergyValue;
						break;
					case IteamManager.TypeOfIteam.Сoin:
						label = "+" + item.Coins;
						break;
					case IteamManager.TypeOfIteam.Gold:
						label = "+" + item.Gold;
						break;
					case IteamManager.TypeOfIteam.Portal:
					case IteamManager.TypeOfIteam.NewPortal:
						label = Boss.Language == SystemLanguage.Russian ? "Порт" : "Port";
						break;
				}
			}
			// Each direction button needs a Text among its children.
			btns[i].GetComponentInChildren<Text>().text = label;
		}
	}

	public void OpenModificateWindow(int maxHP, int def, int atack)
	{
		// The points one level-up adds, indexed by PlayersLevel - 2, so this needs level 2 or
		// more; at level 2 it reads entry 0. The same amount is shown beside all three stats.
		int add = Boss.CreatePTSArrForPlayer()[Boss.Player.PlayersLevel - 2];
		bool ru = Boss.Language == SystemLanguage.Russian;
		ModificateStats[0].text = (ru ? "Атака " : "Attack ") + atack + " +" + add;
		ModificateStats[1].text = (ru ? "Защита " : "Defense ") + def + " +" + add;
		ModificateStats[2].text = (ru ? "Здоровье " : "Health ") + maxHP + " +" + add;
		// The moves stay hidden while the choice is open.
		ButtonsControll.SetActive(false);
		PanelModificate.SetActive(true);
	}

	public void OpenPanelModificators(IteamManager.ModificatorStruct found, IteamManager.ModificatorStruct current)
	{
		ButtonsControll.SetActive(false);
		ButtonOpenMainMenu.SetActive(false);
		PanelModificators.gameObject.SetActive(true);
		// The panel is switched on before ShowMods fills it.
		PanelModificators.ShowMods(found, current);
	}

	public void CloseMainMenu()
	{
		PanelMainMenu.SetActive(false);
		// While the death dialog is open, the moves stay hidden and closing only hides the menu.
		if (!DialogWindow.activeSelf)
		{
			ButtonsControll.SetActive(true);
			ButtonOpenMainMenu.SetActive(true);
		}
	}

	public void ClosePlayerInfo()
	{
		InfoPlayer.gameObject.SetActive(false);
	}
}
