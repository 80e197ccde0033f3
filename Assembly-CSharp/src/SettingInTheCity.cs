/*
 * While enabled, runs a coroutine that writes short info into DateInfo, and stops all coroutines
 * on disable; the two public methods start upload or load coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using TalvoVo.Protocol;

using TalvoVo.Protocol.Models;

public class SettingInTheCity : MonoBehaviour {
    public Text DateInfo;

    void OnEnable()
    {
        StartCoroutine(TalvoVoProtocol.GetShortInfo(DateInfo));
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void UpLoadData()
    {
        StartCoroutine(TalvoVoProtocol.UploadData(TheBoss.MyInstance.GetPlayerStateData()));
    }

    public void LoadData()
    {
        StartCoroutine(TalvoVoProtocol.LoadData());
    }
}
