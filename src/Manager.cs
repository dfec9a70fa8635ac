/*
 * Serializable holder for the app's managers. The first group is assigned from outside, while the
 * second is built inline. Init starts a subset of them in a fixed order, and Terminate ends only
 * the platform and network managers and drops several references.
 */
using System;
using Common;
using UnityEngine;

[Serializable]
public class Manager
{
    #region Variable
    [Header("Monobehavior Class")]
    public AnalyticsMgr AnalyticsMgr;
    public DebugMgr DebugMgr;
    public AdsMgr AdsMgr;
    public LoadingMgr LoadingMgr;
    public PaymentMgr PaymentMgr;
    public SoundMgr SoundMgr;
    public AssetBundleMgr AssetBundleMgr;

    public AppVersionMgr AppVersionMgr = new AppVersionMgr();
    public SceneMgr SceneMgr = new SceneMgr();
    public ConnectionMgr ConnectionMgr = new ConnectionMgr();
    public NetworkMgr NetworkMgr = new NetworkMgr();
    public MailMgr MailMgr = new MailMgr();
    public GamePlatformMgr GamePlatformMgr = new GamePlatformMgr();
    public ShareMgr ShareMgr = new ShareMgr();

    #endregion

    #region Function
    public void Init()
    {
        // AppVersionMgr, SceneMgr, NetworkMgr, MailMgr, ShareMgr, DebugMgr, LoadingMgr and
        // AssetBundleMgr are not started here.
        AnalyticsMgr.Init();

        ConnectionMgr.Init();

        GamePlatformMgr.Init();
        PaymentMgr.Init();

        AdsMgr.Init(true, false);
        SoundMgr.Init();
    }

    public void Terminate()
    {
        // Terminate is called before each reference is nulled, because once the field is cleared
        // the call can no longer be made through it.
        GamePlatformMgr.Terminate();
        GamePlatformMgr = null;

        AssetBundleMgr = null;

        SoundMgr = null;

        MailMgr = null;

        NetworkMgr.Terminate();
        NetworkMgr = null;

        ConnectionMgr = null;

        SceneMgr = null;
    }

    #endregion
}
