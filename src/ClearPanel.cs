/*
 * Runs the stage-clear screen. SetClearData fills the time, step and gold labels.
 * ProcessClearPanel then replays them as a timed chain of stamps with scrambling digits, waits for
 * any pending reward, opens the ad box popup and the next-map prompt, and re-enables the bottom UI
 * last. Init wires the ad popup and box events. The share handlers capture a screenshot, keep its
 * file name in player prefs and send it with a text summary of the labels.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Common;
using DataClass;
using RabbitObjectMgr = RB.RabbitObjectMgr;
using static RB.Mediator;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ClearPanel : MonoBehaviour
{
    public LocalizeText MapName;

    public Text ClearTime;
    public Text ClearStpes;
    public Text ClearGold;

    public Animator TimeStemp;
    public Animator BestStemp;
    public Animator StepStemp;
    public Animator GoldStemp;

    public GameObject EmptyStar;
    public Animator StarStemp;

    [Header("Advertise Things")]
    public BasePopup AdPopup;
    public Button AdButton;
    public Animator AdBoxController;
    public GachaBox AdBox;
    public GameObject[] AdQuads;

    /// <summary>
    /// Listeners are added with +=, so each extra Init call adds another copy. The popup content
    /// stays hidden until the popup's start event, and when the box finishes every ad quad is
    /// hidden.
    /// </summary>
    public void Init()
    {
        AdPopup.gameObject.SetActive(false);
        AdPopup.Context.gameObject.SetActive(false);

        AdPopup.PopupEventHandler.OnPopupStartListener += () =>
            {
                AdPopup.Context.gameObject.SetActive(true);
                AdBoxController.Play("RattlingIdle");
            };

        AdBox.OnFinish += () =>
            {
                for (int i = 0; i < AdQuads.Length; i++)
                {
                    AdQuads[i].SetActive(false);
                }
            };
    }

    public void Rattling()
    {
        AdButton.interactable = false;
        RabbitScene.SetInteractableBottomUI(false);
        AdBoxController.Play("Rattling");
    }

    /// <summary>
    /// Must run before ProcessClearPanel, which snapshots these texts and restores them after
    /// scrambling. The time shown is the best record, e.g. 83,450 ms becomes 1 min 23.45 s before
    /// formatting.
    /// </summary>
    public void SetClearData(UserMapData mapData, bool lastMissionClear, int gold)
    {
        TimeSpan result = TimeSpan.FromMilliseconds(mapData.BestRecordMs);

        MapName.SetText(GameMgr.DataMgr.MapDataMgr.GetData(mapData.MapId).NameId);

        ClearTime.text = BRIVETIXUtil.GetTimeString(result);
        ClearStpes.text = mapData.ClearSteps.ToString();
        ClearGold.text = gold.ToString();

        EmptyStar.SetActive(!lastMissionClear);
    }

    public IEnumerator ProcessClearPanel(bool isBest, bool isMissionClear, bool isShowAd)
    {
        Persistent.SoundMgr.Play2D("FX_Cheer");

        yield return CoroutineMgr.While(0.3f);
        {
            TimeStemp.Play("StempIdle");
            float updateTime = 0.0f;
            // The real text is saved so the finish callback can restore it. The scramble runs in
            // its own 0.5 s coroutine while the outer sequence moves on after 0.4 s, so
            // consecutive scrambles overlap.
            string clearTime = ClearTime.text;
            StartCoroutine(CoroutineMgr.While(0.5f, delegate(float t)
            {
                ClearTime.text
                    = string.Format("{0}{1}:{2}{3}.{4}{5}",
                                    Rand0To9(), Rand0To9(),
                                    Rand0To9(), Rand0To9(),
                                    Rand0To9(), Rand0To9());

                // t is the elapsed scramble time. A count tick plays only when more than 0.03 s
                // have passed since the last one, which caps the sound at about 16 ticks in 0.5 s
                // whatever the frame rate.
                if (0.03f < t - updateTime)
                {
                    Persistent.SoundMgr.Play2D("FX_Count");
                    updateTime = t;
                }
            },
                                               delegate
                                               {
                                                   ClearTime.text = clearTime;
                                                   if (isBest)
                                                   {
                                                       BestStemp.Play("StempPlay");
                                                       Persistent.SoundMgr.Play2D("FX_Stamp");
                                                   }
                                               }));
        }
        yield return CoroutineMgr.While(0.4f);
        {
            StepStemp.Play("StempIdle");
            float updateTime = 0.0f;
            string clearSteps = ClearStpes.text;
            StartCoroutine(CoroutineMgr.While(0.5f, delegate(float t)
            {
                ClearStpes.text = string.Format("{0}{1}{2}",
                                                Rand0To9(), Rand0To9(), Rand0To9());

                if (0.03f < t - updateTime)
                {
                    Persistent.SoundMgr.Play2D("FX_Count");
                    updateTime = t;
                }
            },
                                               delegate { ClearStpes.text = clearSteps; }));
        }
        yield return CoroutineMgr.While(0.4f);
        {
            GoldStemp.Play("StempIdle");
            float updateTime = 0.0f;
            string clearGold = ClearGold.text;
            StartCoroutine(CoroutineMgr.While(0.5f, delegate(float t)
            {
                ClearGold.text = string.Format("{0}{1}{2}",
                                               Rand0To9(), Rand0To9(), Rand0To9());

                if (0.03f < t - updateTime)
                {
                    Persistent.SoundMgr.Play2D("FX_Count");
                    updateTime = t;
                }
            },
                                               delegate { ClearGold.text = clearGold; }));
        }
        yield return CoroutineMgr.While(0.4f);
        StarStemp.Play("StempIdle");

        yield return CoroutineMgr.While(0.3f);
        if (isMissionClear)
        {
            EmptyStar.SetActive(false);
            StarStemp.Play("StempPlay");
            Persistent.SoundMgr.Play2D("FX_Stamp");
        }

        // The sequence blocks here: after 0.5 s ProcessReward starts and IsRewardDone is polled
        // each frame, so the ad and next-map prompts come only after the reward is done.
        if (GameMgr.RewardMgr.IsExistReward)
        {
            yield return CoroutineMgr.While(0.5f);
            GameMgr.RewardMgr.ProcessReward();

            while (!GameMgr.RewardMgr.IsRewardDone)
                yield return null;
        }

        yield return CoroutineMgr.While(0.3f);
        if (isShowAd)
        {
            // Box popup
            AnalyticsMgr.LogEvent("AdBox", "Show", "StayTime",
                                  AnalyticsMgr.GetStayTimeMin());

            AdPopup.gameObject.SetActive(true);
            AdPopup.PopUp();
        }

        if (RabbitScene.IsNextMapAvailable())
        {
            RabbitScene.NextButtonPopup.PopUp();
        }

        RabbitScene.SetInteractableBottomUI(true);
    }

    private int Rand0To9()
    {
        return Random.Range(0, 9);
    }

    public void OnPlayReplay()
    {
        Everyplay.PlayLastRecording();
    }

    public void OnShare()
    {
        Everyplay.ShowSharingModal();
    }

    /// <summary>
    /// Blocks a second screenshot share while one is running; it is cleared at the end of
    /// ShareScreenshot.
    /// </summary>
    private bool _sharing;

    public void OnScreenShotShare()
    {
        if (_sharing)
            return;

        _sharing = true;
        StartCoroutine(ShareScreenshot("rb.png", (int) ResolutionMgr.UISize.x, (int) ResolutionMgr.UISize.y));
    }

    private IEnumerator ShareScreenshot(string fileName, int width, int height)
    {
        // Only the latest shared screenshot is kept: the previous file, named in player prefs, is
        // deleted first.
        string lastFileName = PlayerPrefsMgr.GetString("LastShareFileName", string.Empty);
        if (!string.IsNullOrEmpty(lastFileName))
        {
            string path = Path.Combine(Application.persistentDataPath, lastFileName);
            if (File.Exists(path))
                File.Delete(path);
        }

        // A yyMMddhhmmss_ prefix gives each capture its own name.
        fileName = DateTime.Now.ToString("yyMMddhhmmss_") + fileName;
        Application.CaptureScreenshot(fileName);
        PlayerPrefsMgr.SetString("LastShareFileName", fileName);

        string fullPath = Path.Combine(Application.persistentDataPath, fileName);
        // Waits with a predicate until the capture file exists under persistentDataPath before
        // reading it.
        yield return CoroutineMgr.While(0f, null, null,
                                        delegate { return File.Exists(fullPath); });

        // Must  be waited
        yield return null;

        Texture2D texture = null;
        try
        {
            // LoadImage resizes the texture to the image, so width and height only set its initial
            // size. Any exception leaves texture null, and the share still goes ahead with the
            // meta text.
            using (FileStream fs = new FileStream(fullPath, FileMode.Open,
                                                   FileAccess.Read))
            {
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int) fs.Length);

                texture = new Texture2D(width, height, TextureFormat.RGB24, false);
                texture.LoadImage(buffer);
                texture.Apply();

                fs.Close();
            }
        }
        catch (Exception)
        {}

        Persistent.ShareMgr.ShareNativeWithImage(CreateMetaText(), texture);
        _sharing = false;
    }

    /// <summary>
    /// Uses the labels' current text, which holds the restored values once the scrambles end. The
    /// last line is the first market URL in the build config.
    /// </summary>
    private string CreateMetaText()
    {
        StringBuilder baseBuilder = new StringBuilder();
        baseBuilder.AppendLine(TextLoader.GetText("UI_Share"));
        baseBuilder.AppendLine("# " + RabbitObjectMgr.MapProperty.MapName);
        baseBuilder.AppendLine("# Record: " + ClearTime.text);
        baseBuilder.AppendLine("# Steps : " + ClearStpes.text);
        baseBuilder.AppendLine("# Gold  : " + ClearGold.text);
        baseBuilder.AppendLine(Persistent.BuildConfigData.GoogleMarketURL[0]);

        return baseBuilder.ToString();
    }
}
