/*
 * Connects to the game backend, checks that it is reachable with a ping, and loads or saves the
 * player's state in the cloud. All of this runs only when TheBoss.MyInstance.AnaliticPermission is
 * 1. Every member is static, and the members work together through shared fields: network
 * callbacks only set SuccessTriger, UnsuccessTriger, Msg and DataFromServer, while the coroutines
 * poll Client.IsLocked each frame, play a cloud animation trigger chosen from the flags and append
 * Msg to the debug text. Init must run first because it creates Client, sets Connected and starts
 * LoadData itself.
 */
using SelvaVex;
using UnityEngine;
using System.Collections;
using TalvoVo.Protocol;
using TalvoVo.Protocol.Models;
using SelvaVex.NetworkClient;
using UnityEngine.UI;

public class TalvoVoProtocol : MonoBehaviour
{
    /// <summary>
    /// Stays null until Init runs with permission. The other coroutines only touch it once
    /// Connected is true, and only Init sets Connected.
    /// </summary>
    public static GameClient Client = null;
    public static string ServerHost = "game-backend.example";
    public static string PingAddress = "203.0.113.10";


    public static IEnumerator Init(string userID)
    {

        if (TheBoss.MyInstance.AnaliticPermission == 1)

        {
            SelvaVex.Globals.Print = UnityEngine.MonoBehaviour.print;
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nTrying to start TalvoVo.protocol";
            Client = new GameClient(ServerHost, 31001, userID);
            Client.SetErrorHandler(ErrorHandler);
            Client.IOTimeout = 20000;
            Client.EncryptionKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // Yields one frame at a time until the client stops being busy. Any error text the
            // handler wrote to Msg during that time is then shown and cleared.
            while (Client.IsLocked)
            {
                yield return 0;
            }

            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += Msg;
            Msg = string.Empty;
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nCheck ping ";
            var testPing = new Ping(PingAddress);
            // One dot is appended to the debug text per frame while the ping is pending.
            while (!testPing.isDone)
            {
                yield return 0;
                TheBoss.MyInstance.Player.HPImg.DebugTextUI.text +="."; 
            }
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += testPing.time;
            // Connected becomes true only for a positive round-trip time. Otherwise it keeps its
            // earlier value and later calls only report that they are not connected.
            if (testPing.time > 0)
                Connected = true;

            // The coroutine is started on TheBoss because a static method has no instance of its
            // own to run it on.
            TheBoss.MyInstance.StartCoroutine(LoadData()); // и сразу загружаем данные.
        }
    }

    /// <summary>
    /// Holds text from the latest callback or error, and the coroutines append it to the debug
    /// text.
    /// </summary>
    public static string Msg;
    public static bool Connected;
    /// <summary>
    /// Set by the success callbacks, the error handler or a timeout, and reset once its animation
    /// trigger has played. Success is checked first when both flags are set.
    /// </summary>
    public static bool SuccessTriger;
    /// <summary>
    /// Holds the last loaded state, which is applied only if the player answers YES in the dialog.
    /// </summary>
    public static PlayerStateData DataFromServer;
    /// <summary>
    /// Set when the loaded experience is more than 2 above local experience, and cleared only by a
    /// YES answer.
    /// </summary>
    public static bool SaveFromServerBetter;
    /// <summary>
    /// Records whether the city settings panel was open when a better save arrived. A YES answer
    /// outside the main menu clears it.
    /// </summary>
    public static bool NeedToHideCity;
    public static bool UnsuccessTriger;
    public static IEnumerator LoadData()
    {
        if (TheBoss.MyInstance.AnaliticPermission == 1)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nTry to load data";
            if (Connected)
            {
                float BeginTime = Time.time;
                CloudAnimation.CloudAnimator.SetTrigger("Open");
                CloudAnimation.CloudAnimator.SetTrigger("Load");
                try
                {

                    // The request is asynchronous, so LoadDataSuccess or ErrorHandler sets the
                    // flags later. The catch covers only an exception thrown while starting the
                    // request.
                    Client.LoadPlayerStateAsync(LoadDataSuccess, null);

                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                    UnsuccessTriger = true;
                }
                while (Client.IsLocked)
                {
                    yield return 0;
                    TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += ".";
                    // After more than 10 seconds of game time the request is cancelled and counted
                    // as a failure. Example: a request started at 3.0 and still locked at 13.1
                    // gives 10.1 > 10, so it is cancelled.
                    if (Time.time - BeginTime > 10)
                    {
                        Client.Cancel();
                        SuccessTriger = false;
                        UnsuccessTriger = true;
                        break;
                    }
                }

                if (SuccessTriger)
                {
                    CloudAnimation.CloudAnimator.SetTrigger("Success");
                    SuccessTriger = false;
                }
                else if (UnsuccessTriger)
                {
                    CloudAnimation.CloudAnimator.SetTrigger("Unsuccess");
                    UnsuccessTriger = false;
                }
                // The offer to load the cloud save is made after the result animation has been
                // triggered.
                if (SaveFromServerBetter)
                {
                    if (TheBoss.MyInstance.Player.HPImg.PanelSettingInTheCity.gameObject.activeSelf)
                        NeedToHideCity = true;

                    PlayerHasBetterSaveData();
                }
                TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += Msg;
            }
            else
                TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nNot connected";
        }
    }

    /// <summary>
    /// Sends the given state and, on success, also saves progress locally through
    /// TheBoss.SaveProgress. It shares the flags and the 10-second timeout with LoadData.
    /// </summary>
    public static IEnumerator UploadData(PlayerStateData data)
    {
        if (TheBoss.MyInstance.AnaliticPermission == 1)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nTry to send data";
            if (Connected)
            {
                float BeginTime = Time.time;
                CloudAnimation.CloudAnimator.SetTrigger("Open");
                CloudAnimation.CloudAnimator.SetTrigger("Save");

                Client.StorePlayerStateAsync(data, UpLoadDataSuccess, null);
                while (Client.IsLocked)
                {
                    yield return 0;
                    TheBoss.MyInstance.Player.HPImg.DebugTextUI.text+="."; 
                    if (Time.time - BeginTime > 10)
                    {
                        Client.Cancel();
                        SuccessTriger = false;
                        UnsuccessTriger = true;
                        break;
                    }
                }
                if (SuccessTriger)
                {
                    CloudAnimation.CloudAnimator.SetTrigger("Success");
                    TheBoss.MyInstance.SaveProgress();
                    SuccessTriger = false;
                }
                else if (UnsuccessTriger)
                {
                    CloudAnimation.CloudAnimator.SetTrigger("Unsuccess");
                    UnsuccessTriger = false;
                }
            }
            else
                Msg = "\nNot connected";
            // Without a connection, Msg is first overwritten with the not-connected text and then
            // appended.
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += Msg;
        }
    }

    /// <summary>
    /// Runs for any client error, so the next coroutine to finish reports failure. The message
    /// includes the exception text when there is one.
    /// </summary>
    public static void ErrorHandler(ErrorInfo<NetworkErrorType> e, object state)
    {
        UnityEngine.MonoBehaviour.print(e.Description);
        UnsuccessTriger = true;
        Msg = "\nTalvoVo.Protocol error " + e.Description + "\n" + (e.Exception != null ? e.Exception.Message + "\n" : string.Empty);
        UnityEngine.MonoBehaviour.print(e.Description);
    }

    public static void UpLoadDataSuccess(object state)
    {
        SuccessTriger = true;
        Msg = "\nTalvoVo.protocol: Upload is success";
    }
    public static void LoadDataSuccess(PlayerStateData data, object state)
    {
        SuccessTriger = true;
        Msg = "\nHere is your experience " + data.Experience;
         DataFromServer = data;
         // Example: local experience 7 and server experience 10 gives 8 > 7, so the offer appears.
         // Local experience 8 gives 8 > 8, which is false, so no offer appears.
         if (data.Experience-2 > TheBoss.MyInstance.Player.Experience)
             SaveFromServerBetter = true;
    }

    /// <summary>
    /// YES copies the server data into the game and, outside the main menu, rebuilds the current
    /// scene. NO changes nothing, and SaveFromServerBetter stays set.
    /// </summary>
    private static void OnDialogClose(MNDialogResult result)
    {
        switch (result)
        {
            case MNDialogResult.YES:
                {
                    TheBoss.MyInstance.SetDataFromServer(DataFromServer);
                    SaveFromServerBetter = false;
                    if (!MainMenu.Instance.gameObject.activeSelf)
                    {
                        TheBoss.MyInstance.Player.HPImg.PanelSettingInTheCity.gameObject.SetActive(false);
                        // An active HUD means the player is inside a level. In that case TheBoss's
                        // coroutines are stopped, open panels are closed and the player is sent
                        // back to the city.
                        if (TheBoss.MyInstance.Player.HPImg.gameObject.activeInHierarchy)
                        {
                            TheBoss.MyInstance.StopAllCoroutines();
                            TheBoss.MyInstance.Player.HPImg.PanelMissiontext.SetActive(false);
                            TheBoss.MyInstance.Player.HPImg.TutorialPanel.SetActive(false);
                            TheBoss.MyInstance.Player.HPImg.CloseMainMenu();
                            TheBoss.MyInstance.Player.HPImg.ClosePlayerInfo();
                            TheBoss.MyInstance.BackToCity(false);
                        }
                        else
                        {
                            CityPoint._Instance.StartAnimationHideCity(true);
                            TheBoss.MyInstance.SkinChosePanel.gameObject.SetActive(false);
                            // Skin 0 keeps the default look. Any other number n sets PlayerSkin to
                            // SkinType.Null plus n, and uses index n - 1 in PlayersSkins and in
                            // the sprites for the HUD avatar.
                            int playerSkin = (int)TheBoss.MyInstance.ProgressInfo.GetNumber("PlayerSkin");
                            switch (playerSkin)
                            {
                                case 0:
                                    // Default player skin
                                    break;
                                default:
                                    TheBoss.MyInstance.Player.PlayerSkin = PlayerControll.SkinType.Null;
                                    TheBoss.MyInstance.Player.PlayerSkin += playerSkin;
                                    TheBoss.MyInstance.Player.GetComponent<MeshFilter>().mesh =
                                        TheBoss.MyInstance.PlayersSkins[playerSkin - 1];
                                    TheBoss.MyInstance.Player.HPImg.Avatar.sprite =
                                        TheBoss.MyInstance.Player.HPImg.InfoPlayer.AvatarsSprites[
                                            playerSkin - 1];
                                    TheBoss.MyInstance.Player.HPImg.InfoPlayer.Avatar.sprite =
                                        TheBoss.MyInstance.Player.HPImg.InfoPlayer.AvatarsSprites[playerSkin + 1];
                                    TheBoss.MyInstance.Player.HPImg.MainCityPanel.gameObject.SetActive(true);
                                    break;
                            }
                        }
                        NeedToHideCity = false;
                    }
                }
                return;
            case MNDialogResult.NO:
                return;
        }
    }

    public static void PlayerHasBetterSaveData()
    {
        // The title and text are in Russian when TheBoss's language is Russian, and in English for
        // every other language. The dialog's OnComplete event routes the answer to OnDialogClose.
        MobileNativeDialog dialog = new MobileNativeDialog(((TheBoss.MyInstance.Language == SystemLanguage.Russian) ? "Сохранение в облаке" : "Cloud storage"), ((TheBoss.MyInstance.Language == SystemLanguage.Russian) ? "У вас есть сохраненная игра. Загрузить?" : "You have saved game. Load?"));
        // subscribe for yes/no button click events
        dialog.OnComplete += OnDialogClose;
    }


    /// <summary>
    /// Writes the date of the last cloud update into the given text. If the callback has not run by
    /// the time the client unlocks, the text is set to an empty string. No permission check or
    /// timeout applies here.
    /// </summary>
    public static IEnumerator GetShortInfo(Text text)
    {
        if (Connected)
        {
            var str = string.Empty;
            Client.LoadPlayerStateShortDataAsync((data, state) =>
            {
               str = data.LastUpdate.Date.ToShortDateString();
            }, null);
            while (Client.IsLocked)
            {
                yield return 0;
            }
            text.text = str;
        }
    }
}
