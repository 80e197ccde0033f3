/*
 * Runs the end-of-stage results panel and two share actions. StartAnimationShowStats copies the
 * player's leftover energy and coins into the shared Bonus record and starts ShowStats. ShowStats
 * first lets the player deal with an offered modifier, then counts up the stage experience, turns
 * energy and coins into experience, and adds the four bonus amounts, writing each running sum into
 * player.Experience so level-ups happen during the animation. Afterwards it clears Bonus, saves
 * and uploads state, and waits for the panel animation before acting on CityTrigger or
 * ResetTrigger. The share methods chain FB.Init, FB.Login and FB.Feed, posting either the stage
 * result or a general invitation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StageCompletePanel: MonoBehaviour
{
    /// <summary>
    /// Callback for the stage-result share; every step appends a trace line to DebugTextUI. If not
    /// logged in it requests login with OnFBLogin as callback, otherwise it posts at once through
    /// Feed.
    /// </summary>
    private void OnFBInit() 
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nShare\n";
        if (!FB.IsLoggedIn)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nNot logined\n";
            FB.Login("email", OnFBLogin);
        }
        else 
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nLogined\n";
            Feed();
        }


    }

    /// <summary>
    /// Same flow as OnFBInit, but it ends in Feed2 (the general invitation) through OnFBLogin2.
    /// </summary>
    private void OnFBInit2()
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nShare\n";
        if (!FB.IsLoggedIn)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nNot logined\n";
            FB.Login("email", OnFBLogin2);
        }
        else
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nLogined\n";
            Feed2();
        }


    }

    /// <summary>
    /// Entry point for sharing the stage result: runs FB.Init with OnFBInit as callback when
    /// FB.IsInitialized is false, otherwise calls OnFBInit directly, so both paths meet in the same
    /// login check.
    /// </summary>
    public void ShareResult() 
    {
        if (!FB.IsInitialized)
        {
           
            FB.Init( OnFBInit);
        }
        else
        {
            OnFBInit();
        }
    }

    /// <summary>
    /// Entry point for the general invitation share; mirrors ShareResult but goes through
    /// OnFBInit2.
    /// </summary>
    public void SharegameFromCity() 
    {
        if (!FB.IsInitialized)
        {

            FB.Init(OnFBInit2);
        }
        else
        {
            OnFBInit2();
        }
    }

    /// <summary>
    /// Posts only if FB.IsLoggedIn is true after the login attempt; otherwise the share ends here
    /// with no message.
    /// </summary>
    void OnFBLogin(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nLogined\n";
            Feed();
        }
    }

    void OnFBLogin2(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nLogined\n";
            Feed2();
        }
    }

    /// <summary>
    /// Posts the stage result; the text names the current city point's game object and the move
    /// count, in Russian when the game language is Russian and in English otherwise.
    /// </summary>
    void Feed()
    {
        string Link2 = "http://link.example/cube/gs";
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nTry feed\n";
        FB.Feed(
             "",
            Link2,
          "TalvoVo",
            "",
            ( (TheBoss.MyInstance.Language == SystemLanguage.Russian) ?
             ("Я взломал систему на " + TheBoss.MyInstance.CurrCityPoint.gameObject.name +
            " уровне и прошёл его за " + TheBoss.MyInstance.Player.MovementsCounter + " ходов. " +
            "Попробуй побить мой рекорд в игре TalvoVo! "
    ) : ("I hacked the system at the level " +
     TheBoss.MyInstance.CurrCityPoint.gameObject.name +" and completed it for " + TheBoss.MyInstance.Player.MovementsCounter+" moves. "+            
    "Try to beat my record in the game TalvoVo!"
            ) ) ,
            "http://link.example/cube/fb/FB_link_1200x627.png");
    }

    /// <summary>
    /// Posts a fixed invitation text with no stage data, chosen by language like Feed.
    /// </summary>
    void Feed2()
    {
        string Link2 = "http://link.example/cube/gs";
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nTry feed\n";
        FB.Feed(
             "",
            Link2,
          "TalvoVo",
            "",
            (TheBoss.MyInstance.Language == SystemLanguage.Russian) ?
 "Окунитесь в цифровой мир игры \"TalvoVo\"!" +
"Взламывайте системы, сражайтесь с программами, и "+
"прокачивайте своего персонажа и его снаряжение! "+
"Станьте самым крутым хакером, раскройте глобальный заговор, и обгоните всех " +
"своих друзей в режиме \"Глобальная Сеть\"!"

: ("Immerse yourself in the digital world of the game \"TalvoVo\"!" +
"Hack the systems, fight with the programs, upgrade your character and equipment!" +
"Become the coolest hacker, uncover a global conspiracy, and beat your friends in the \"Global Network\" game mode!")

            , "http://link.example/cube/fb/FB_link_1200x627.png");
    }
    /// <summary>
    /// Seconds each counting phase in ShowStats takes to go from its start value to its end value.
    /// </summary>
    public float TimeAnimationPerStat;
    public GameObject ButtonOk;
    public GameObject AnotherLevelButton;
    public Text Level;
    /// <summary>
    /// Labels that ShowStats fills: earned experience, remaining energy and coins, and the
    /// experience made from each.
    /// </summary>
    public Text Exp, Energy, Coins, FromEnergyToExp, FromCoinsToExp;
    public Text MovesValue;
    /// <summary>
    /// Set from player.CheckLvl during the animation; while true, ShowStats pauses. Nothing in
    /// ShowStats sets it back to false, so the pause ends only when other code clears it.
    /// </summary>
    public bool LevelUP;
    /// <summary>
    /// Flashing warning on the energy display; ShowStats sets its Keep to false when the results
    /// are done, which ends its flash loop.
    /// </summary>
    public WarningAnimationUI WarEnergy;

    public Animator PanelAnimator;
    /// <summary>
    /// Checked once at the end of ShowStats to start the next level or go back to the city; cleared
    /// once acted on.
    /// </summary>
    public bool ResetTrigger { get; set; }
    /// <summary>
    /// Checked before ResetTrigger at the end of ShowStats; when set, the player is sent back to
    /// the city.
    /// </summary>
    public bool CityTrigger { get; set; }

    /// <summary>
    /// Rows for the bonus list, one name and one value label each, filled from the first row on
    /// with only the bonuses that are above zero.
    /// </summary>
    public Text[] NameFields, ValueFields;
    /// <summary>
    /// Bonus names: entries 0 to 3 are Russian, 4 to 7 are for any other language, in the order
    /// walls, blocks, towers, hacker.
    /// </summary>
    public string[] NameFieldsValue;

    /// <summary>
    /// Results window, kept hidden until the modifier and gambling panels have closed.
    /// </summary>
    public GameObject Window;
	
	/// <summary>
	/// Copies the player's current Energy and Coins into Bonus.Energy and Bonus.Bytes, which
	/// ShowStats then reads as the amounts to convert, so this must run before the coroutine
	/// starts.
	/// </summary>
	public void StartAnimationShowStats(int level, float exp, PlayerControll player, IteamManager.ModificatorStruct[] mods, int highMobExp)
    {
       
      
        TheBoss.MyInstance.Bonus.Energy = TheBoss.MyInstance.Player.Energy;
        TheBoss.MyInstance.Bonus.Bytes= TheBoss.MyInstance.Player.Coins;
        gameObject.SetActive(true);
        Window.SetActive(false);
        StartCoroutine(ShowStats(level,  exp,  player, mods,  highMobExp));

    }

    /// <summary>
    /// Plays the results in fixed phases, each waiting frames with yield: modifier panels, window
    /// entrance, experience, energy, coins, walls, blocks, towers, hacker, then cleanup and the
    /// next step.
    /// </summary>
    IEnumerator ShowStats(int level, float exp, PlayerControll player, IteamManager.ModificatorStruct[] mods, int highMobExp)
    {
        
        var bonus = TheBoss.MyInstance.Bonus;
        int energy = bonus.Energy;
        int coins = bonus.Bytes;
        AnotherLevelButton.SetActive(false);
       
        MovesValue.text = TheBoss.MyInstance.Player.MovementsCounter.ToString();
        float startExp = player.Experience;
        Level.text = level.ToString();
        Exp.text = "0 xp";
        Energy.text = energy.ToString();
        Coins.text = coins.ToString();
        FromEnergyToExp.text = "0 xp";
        FromCoinsToExp.text = "0 xp";
        // Bonus amounts in the order used both by the name table and by the four phases below.
        var bonusArr = new int[] { bonus.Walls, bonus.Blocks, bonus.Towers, bonus.Hacker };
        int bonusCount = 0;
        // Packs the bonuses above zero into the first rows. Example: Walls 0, Blocks 3, Towers 0,
        // Hacker 1 gives row 0 the blocks name (index 1, or 5 outside Russian) and row 1 the
        // hacker name (index 3 or 7).
        for (int i = 0; i < NameFields.Length; i++)
        {
            ValueFields[i].text = string.Empty;
            NameFields[i].text = string.Empty;
            if (bonusArr[i] > 0)
            {
                NameFields[bonusCount].text = NameFieldsValue[i + ( (TheBoss.MyInstance.Language == SystemLanguage.Russian)?0:4)];
                ValueFields[bonusCount].text = "0 xp";
                ++bonusCount;
            }
        }
        // When a modifier is offered, only mods[0] is used. Its attack, defense and health gains
        // are multiplied by the rounded grid value at row 5, and crit, dodge and combo by row 6,
        // both in column MaxLvlOnLevel + 2.
        if (mods.Length > 0) {
            IteamManager.ModificatorStruct newMod = mods[0];
            {
                newMod.AtackInc *= Mathf.RoundToInt((System.Convert.ToSingle(TheBoss.MyInstance.StrGrid[5, TheBoss.MyInstance.MaxLvlOnLevel + 2])));
                newMod.DefInc *= Mathf.RoundToInt((System.Convert.ToSingle(TheBoss.MyInstance.StrGrid[5, TheBoss.MyInstance.MaxLvlOnLevel + 2])));
                newMod.HealthInc *= Mathf.RoundToInt((System.Convert.ToSingle(TheBoss.MyInstance.StrGrid[5, TheBoss.MyInstance.MaxLvlOnLevel + 2])));
                newMod.CritInc *= Mathf.RoundToInt((System.Convert.ToSingle(TheBoss.MyInstance.StrGrid[6, TheBoss.MyInstance.MaxLvlOnLevel + 2])));
                newMod.DodgeInc *= Mathf.RoundToInt((System.Convert.ToSingle(TheBoss.MyInstance.StrGrid[6, TheBoss.MyInstance.MaxLvlOnLevel + 2])));
                newMod.ComboInc *= Mathf.RoundToInt((System.Convert.ToSingle(TheBoss.MyInstance.StrGrid[6, TheBoss.MyInstance.MaxLvlOnLevel + 2])));
                newMod.Level = TheBoss.MyInstance.MaxLvlOnLevel  + 2;
               // Shows the new modifier next to the player's modifier in slot ModsKind - 1, so
               // ModsKind must be at least 1.
               TheBoss.MyInstance.Player.HPImg.OpenPanelModificators(newMod, player.Modificators[(int)newMod.ModsKind - 1]);
            }
        }
        // Holds the results until the modifier panel closes, then until the gambling panel closes;
        // the second wait starts only after the first has ended.
        while (TheBoss.MyInstance.Player.HPImg.PanelModificators.gameObject.activeSelf)
        {
            yield return 0;
        }
        while (TheBoss.MyInstance.Player.HPImg.PanelModificators.PanelGambling.gameObject.activeSelf)
        {
            yield return 0;
        }
        LiveManager.Instance.RegenerateSomeLiveNow();
        Window.SetActive(true);
        
        
        // Chooses the panel entrance animation: "Campaign" while CurrLine is below
        // PathOfSamureTotatlLevel, "1024" otherwise.
        PanelAnimator.SetTrigger(TheBoss.MyInstance.CurrLine < TheBoss.PathOfSamureTotatlLevel ? "Campaign" : "1024");
      
        ButtonOk.SetActive(false);

        // Fixed pause before the counting starts.
        yield return new WaitForSeconds(3.2f); 


        float BeginTime = Time.time;
        float Delay = 0;
        int ValExp;
        // Counts the displayed experience from 0 to exp. Lerp clamps its factor at 1, so the value
        // reaches (int)exp after TimeAnimationPerStat seconds. With exp 150 and 2 seconds, it
        // shows 75 xp after 1 second. This value is only shown; player.Experience is built below
        // from startExp and the conversions.
        do
        {
            
            ValExp = (int)Mathf.Lerp(0, exp,  (Time.time - BeginTime) / TimeAnimationPerStat);
            Exp.text = ValExp.ToString() + " xp";
            yield return 0;
        } while (ValExp != (int)(exp));

        BeginTime = Time.time;
        int WallsVal = 0;
        int BlockVal = 0;
        int TowersVal = 0;
        int HackerVal = 0;
        int EnergyVal, FromEnergyToExpVal;

        // Drains energy to 0 while raising experience by highMobExp * 0.05 per energy point. With
        // highMobExp 40 and energy 10 that is 20 xp. The loop ends when EnergyVal reaches 0; with
        // no energy it runs a single frame.
        do
        {
            Level.text = player.PlayersLevel.ToString();
            EnergyVal = (int)Mathf.Lerp(energy, 0, (Time.time - BeginTime) / TimeAnimationPerStat);
            FromEnergyToExpVal = (int)Mathf.Lerp(0, ((highMobExp * 0.05f)*energy),  (Time.time - BeginTime) / TimeAnimationPerStat);
            FromEnergyToExp.text = FromEnergyToExpVal.ToString() + " xp";
            player.Energy = EnergyVal;
            player.Experience= startExp+ FromEnergyToExpVal;
            player.UpdateStats();
            LevelUP = player.CheckLvl();
           
            Delay = Time.time - BeginTime;
            // While a level-up is pending, BeginTime moves forward each frame by exactly the time
            // that passes, so the elapsed time stays at Delay and the count resumes where it
            // stopped.
            while (LevelUP)
            {
                
                BeginTime = Time.time - Delay;
                yield return 0;
            }
           
            yield return 0;
        } while (EnergyVal != 0);

        BeginTime = Time.time;
        int CoinsVal, FromCoinsToExpVal;

        // Same conversion for coins at the same rate. Experience now includes the finished energy
        // amount plus the coin amount counted so far.
        do
        {
            CoinsVal = (int)Mathf.Lerp(coins, 0, (Time.time - BeginTime) / TimeAnimationPerStat);
            FromCoinsToExpVal = (int)Mathf.Lerp(0, ((highMobExp * 0.05f) * coins) , (Time.time - BeginTime) / TimeAnimationPerStat);
            FromCoinsToExp.text = FromCoinsToExpVal.ToString() + " xp";
            player.Coins = CoinsVal;
            player.Experience =  startExp + (FromCoinsToExpVal+ FromEnergyToExpVal);
            player.UpdateStats();
           LevelUP = player.CheckLvl();
            
            Delay = Time.time - BeginTime;
            while (LevelUP)
            {
                
                
                BeginTime = Time.time - Delay;
                yield return 0;
            }
            
            yield return 0;
        } while (CoinsVal != 0);

        BeginTime = Time.time;
        // Restarts the row index so the phases below write to the same packed rows the setup loop
        // filled.
        bonusCount = 0;
        
        if (bonusArr[0] > 0)
        {
            do
            {
                // Walls give highMobExp xp per wall. Each phase's target is the same Lerp with
                // factor 1, cast to int, so the loop stops exactly at the full amount.
                WallsVal = (int)Mathf.Lerp(0, (highMobExp * bonus.Walls), (Time.time - BeginTime) /  TimeAnimationPerStat);
                ValueFields[bonusCount].text = WallsVal  + " xp";
                player.Experience = startExp + (FromCoinsToExpVal + FromEnergyToExpVal) + WallsVal;
                player.UpdateStats();
                    LevelUP = player.CheckLvl();
                
                Delay = Time.time - BeginTime;
                while (LevelUP)
                {
                  
                    
                    BeginTime = Time.time - Delay;
                    yield return 0;
                }
                
                yield return 0;
            } while (WallsVal != (int)Mathf.Lerp(0, (highMobExp * bonus.Walls), 1));
            ++bonusCount;
        }

        BeginTime = Time.time;
        if (bonusArr[1] > 0)
        {
            do
            {
                // Blocks give twice highMobExp per block and go to the next packed row.
                BlockVal = (int)Mathf.Lerp(0, (highMobExp * bonus.Blocks*2), (Time.time - BeginTime) / TimeAnimationPerStat);
                ValueFields[bonusCount].text = BlockVal+ " xp";
                player.Experience = startExp + (FromCoinsToExpVal + FromEnergyToExpVal) + WallsVal+ BlockVal;
                player.UpdateStats();
                    LevelUP = player.CheckLvl();
               
                Delay = Time.time - BeginTime;
                while (LevelUP)
                {
                  
                    
                    BeginTime = Time.time - Delay;
                    yield return 0;
                }
                
                yield return 0;
            } while (BlockVal != (int)Mathf.Lerp(0, (highMobExp * bonus.Blocks * 2), 1));
            ++bonusCount;
        }

        BeginTime = Time.time;
        if (bonusArr[2] > 0)
        {
            do
            {
                // Towers give 0.75 of highMobExp each, truncated to int: highMobExp 40 and 3
                // towers give 90 xp.
                TowersVal = (int)Mathf.Lerp(0, (highMobExp * bonus.Towers * 0.75f), (Time.time - BeginTime) / TimeAnimationPerStat);
                ValueFields[bonusCount].text = TowersVal + " xp";
                player.Experience = startExp + (FromCoinsToExpVal + FromEnergyToExpVal) + WallsVal + BlockVal+ TowersVal;
                player.UpdateStats();
                    LevelUP = player.CheckLvl();
              
                Delay = Time.time - BeginTime;
                while (LevelUP)
                {
                   
                   
                    BeginTime = Time.time - Delay;
                    yield return 0;
                }
               
                yield return 0;
            } while (TowersVal != (int)Mathf.Lerp(0, (highMobExp * bonus.Towers * 0.75f), 1));
            ++bonusCount;
        }

        BeginTime = Time.time;
        if (bonusArr[3] > 0)
        {
            do
            {
                // Hacker bonus gives twice highMobExp per point; this phase's experience total
                // adds all earlier phases.
                HackerVal = (int)Mathf.Lerp(0, (highMobExp*bonus.Hacker*2), (Time.time - BeginTime) / TimeAnimationPerStat);
                ValueFields[bonusCount].text = HackerVal + " xp";
                player.Experience = startExp+ (FromCoinsToExpVal + FromEnergyToExpVal) + WallsVal + BlockVal + TowersVal+ HackerVal;
                player.UpdateStats();
                LevelUP = player.CheckLvl();
               
                Delay = Time.time - BeginTime;
                while (LevelUP)
                {
                    
                    
                    BeginTime = Time.time - Delay;
                    yield return 0;
                }
                
                yield return 0;
            } while (HackerVal != (int)Mathf.Lerp(0, (highMobExp * bonus.Hacker * 2), 1));
            ++bonusCount;
        }
       


        WarEnergy.Keep = false;
        // Clears the shared Bonus record so the next stage starts from zero.
        TheBoss.MyInstance.Bonus.Blocks = 0;
        TheBoss.MyInstance.Bonus.Bytes = 0;
        TheBoss.MyInstance.Bonus.Energy = 0;
        TheBoss.MyInstance.Bonus.Hacker = 0;
        TheBoss.MyInstance.Bonus.Towers = 0;
        TheBoss.MyInstance.Bonus.Walls= 0;
        // Shows the rate prompt only when RateUsUI.CanSuggestRateUs allows it; closing it reports
        // back to RateUsUI.OnRatePopUpClose.
        if (RateUsUI.CanSuggestRateUs)
        {
            MobileNativeRateUs ratePopUp = new MobileNativeRateUs("Like this game?", "Please rate tosupport future updates!");
            ratePopUp.SetAppleId("com.example.cube");
            ratePopUp.SetAndroidAppUrl("market://details?id=com.example.cube");
            ratePopUp.OnComplete += RateUsUI.OnRatePopUpClose;
            ratePopUp.Start();
        }
        // The upload runs as a coroutine on TheBoss rather than on this panel, so it is not tied
        // to this coroutine.
        TheBoss.MyInstance.StartCoroutine(TalvoVoProtocol.UploadData(TheBoss.MyInstance.GetPlayerStateData()));
        TheBoss.MyInstance.SaveScores();
		ButtonOk.SetActive(true);
		// The extra-level button appears only once CurrLine is above PathOfSamureTotatlLevel.
		AnotherLevelButton.SetActive(TheBoss.MyInstance.CurrLine> TheBoss.PathOfSamureTotatlLevel);
        // Waits until layer 0 of the panel animator is in a state tagged neither "animation" nor
        // "animation1", before reading the triggers.
        while (( PanelAnimator.GetCurrentAnimatorStateInfo(0).IsTag("animation1")||PanelAnimator.GetCurrentAnimatorStateInfo(0).IsTag("animation") )) 
        {
            yield return 0;
        }
        if (CityTrigger)
        {
            TheBoss.MyInstance.BackToCity(TheBoss.MyInstance.LevelInfo.SkillRaw > 0);
            CityTrigger = false;
        }
        else if (ResetTrigger)
        {
            // Starts the next level when that level number (POSlevel + 1) is below 20, or when it
            // is 20 or more and OpenLevels has been bought. Example: POSlevel 18 goes on to 19;
            // POSlevel 19 needs the purchase.
            if (((MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && POSButtonActivator._Instance.POSlevel + 1 > 19)||(POSButtonActivator._Instance.POSlevel + 1<20)))
            {
                POSButtonActivator._Instance.StartNextPOSLevel();
                ResetTrigger = false;
            }
            else if ((!MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && POSButtonActivator._Instance.POSlevel + 1 > 19))
            {
                // Without the purchase, level 20 and above sends the player back to the city
                // instead.
                TheBoss.MyInstance.BackToCity(TheBoss.MyInstance.LevelInfo.SkillRaw > 0);
                ResetTrigger = false;
            }
          
        }
    }
    
}
