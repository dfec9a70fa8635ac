/*
 * The tests start the game to its title scene through TestGame, then call the shared managers
 * directly rather than through the UI: the encrypted prefs, the options, the ini parser, the JSON
 * serializer, the data tables, the ad policy, asynchronous resource loads, the component-built
 * objects, the touch pad and localized labels. All tests but the ini one begin with BootToTitle,
 * so keys, tables and managers are ready. Several tests write through PlayerPrefsMgr and read back
 * later, at times through a newly made manager, as a restart would.
 */
using System;
using System.Collections;
using System.IO;
using Common;
using DataClass;
using MiniJSON;
using RB;
using UnityEngine;
using Xunit;

// The shared parts as the game calls them: prefs, options, ini, serializer, tables, ads policy, object framework.
public class SharedPartsTests
{
	// Boots to the title, where the keys, the tables and the managers are set up.
	static void BootToTitle()
	{
		// With no directory given, TestGame.Boot makes a new temporary data directory for this
		// run.
		TestGame.Boot();
		// A text table with rows is taken as the sign that the tables have loaded; WaitFor allows
		// its default 20 seconds of game time.
		Assert.True(TestGame.WaitFor(() => GameMgr.Instance != null && GameMgr.DataMgr.TextDataMgr.GetDataCount() > 0));
		// A condition that is never true makes WaitFor run frames at 1/60 s until 0.1 s has
		// passed, so start-up work left for later frames can finish; the false result is ignored.
		TestGame.WaitFor(() => false, 0.1f);
	}

	[Fact]
	public void PrefsReadDefaultWhenMissingOrTampered()
	{
		BootToTitle();
		// A value written through the manager reads back; a missing key gives the caller's
		// default, or null for a string with no default.
		PlayerPrefsMgr.SetInt("Shadow", 2);
		Assert.Equal(2, PlayerPrefsMgr.GetInt("Shadow", 1));
		Assert.Equal(7, PlayerPrefsMgr.GetInt("NoSuchKey", 7));
		Assert.Null(PlayerPrefsMgr.GetString("NoSuchKey"));
		Assert.True(PlayerPrefsMgr.GetBool("NoSuchKey", true));

		// A changed byte in the stored cipher text breaks the value's hash: the default comes back.
		string hashedKey = CryptMgr.MakeKeyHash("Shadow");
		// The value lives in PlayerPrefs as Base64 under a hashed key, so the test goes round
		// PlayerPrefsMgr to reach the raw bytes.
		byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(hashedKey));
		stored[0] ^= 1;
		PlayerPrefs.SetString(hashedKey, Convert.ToBase64String(stored));
		// The broken value gives the default 1 rather than the stored 2 or an exception.
		Assert.Equal(1, PlayerPrefsMgr.GetInt("Shadow", 1));
	}

	[Fact]
	public void OptionsPersistAcrossInitAndDeleteAllResetsOnlyThem()
	{
		BootToTitle();
		// This key is not an option, so the option-only DeleteAll below must leave its 3 in place.
		PlayerPrefsMgr.SetInt("AdLastVideoCount", 3);
		OptionMgr.ToggleBgm();
		OptionMgr.ToggleShadow();
		OptionMgr.ToggleActionPad();
		OptionMgr.SetCountryCode("KR");
		var changed = (OptionMgr.IsBgmPlaying, OptionMgr.ShadowFlag, OptionMgr.ActionPadFlag);
		// Each toggle ran once: music goes from on to off, shadows from 2 to 0 and the pad from
		// XPad to PlusPad, as the defaults checked after the reset show.
		Assert.Equal((false, 0, (int)OptionMgr.PadType.PlusPad), changed);

		// Init is what the next start runs.
		OptionMgr.Init();
		Assert.Equal(changed, (OptionMgr.IsBgmPlaying, OptionMgr.ShadowFlag, OptionMgr.ActionPadFlag));
		Assert.Equal("KR", OptionMgr.CountryCode);

		// Only the keys of the OptionType enum are deleted; the following Init falls back to each
		// default.
		PlayerPrefsMgr.DeleteAll<OptionMgr.OptionType>();
		OptionMgr.Init();
		Assert.Equal((true, 2, (int)OptionMgr.PadType.XPad), (OptionMgr.IsBgmPlaying, OptionMgr.ShadowFlag, OptionMgr.ActionPadFlag));
		// With no saved language the country code comes from the common config's default.
		Assert.Equal(Persistent.CommonConfigData.DefaultCountryCode.ToString(), OptionMgr.CountryCode);
		Assert.Equal(3, PlayerPrefsMgr.GetInt("AdLastVideoCount"));
	}

	[Fact]
	public void IniParsesSectionsSpacingAndOddLinesAndSurvivesSaveLoad()
	{
		// The true flag hands the content over as text; the one-argument form used when reloading
		// reads a file instead.
		var ini = new IniParser("top=1\r\n[AppVersion]\r\nVersion = 1.0\r\nVersionCode=3\r\n; no pair\r\n\r\n[Other]\r\nurl=a=b\r\n", true);
		// A key before any section header is filed under the empty section name.
		Assert.Equal("1", ini.Get("", "top"));
		// Spaces around the equals sign are trimmed from key and value.
		Assert.Equal("1.0", ini.Get("AppVersion", "Version"));
		Assert.Equal("3", ini.Get("AppVersion", "VersionCode"));
		// Only the first equals sign splits a line, so the value keeps "a=b"; the comment line and
		// the blank line are skipped.
		Assert.Equal("a=b", ini.Get("Other", "url"));
		// A missing key or a missing section both give an empty string, not null.
		Assert.Equal("", ini.Get("AppVersion", "BuildNo"));
		Assert.Equal("", ini.Get("Missing", "top"));

		// Set overwrites an existing key and creates a new section when needed; Remove drops the
		// key.
		ini.Set("AppVersion", "VersionCode", "4");
		ini.Set("New", "key", "v");
		ini.Remove("Other", "url");
		string path = Path.Combine(TestGame.NewDataDir(), "test.ini");
		ini.Save(path);
		var loaded = new IniParser(path);
		Assert.Equal("4", loaded.Get("AppVersion", "VersionCode"));
		Assert.Equal("v", loaded.Get("New", "key"));
		Assert.Equal("", loaded.Get("Other", "url"));
		// A file that does not exist loads as an empty parser rather than throwing.
		Assert.Equal("", new IniParser(path + ".missing").Get("AppVersion", "Version"));
	}

	[Fact]
	public void SerializerReadsTableRowsAndNestedMapObjectsAndPackets()
	{
		BootToTitle();
		// A table row as the table loader reads it: enums by name, floats, arrays.
		var dict = Json.Deserialize("{\"ID\":70001,\"ItemId\":3,\"Amount\":500,\"Price\":1.99,\"PriceType\":\"Cash\",\"SaleType\":\"Once\",\"Show\":true}") as IDictionary;
		// Enums are matched by name ("Cash", "Once") and 1.99 is read into a float.
		ClassSerializer.DictionaryTo(dict, out ShopData row);
		Assert.Equal((70001, 500, 1.99f, PriceType.Cash, ShopData.SaleDuration.Once, true), (row.ID, row.Amount, row.Price, row.PriceType, row.SaleType, row.Show));
		// Encode yields a ShopData whose ID no longer matches the plain one, and decoding it gives
		// a value equal to the row.
		ShopData encoded = ClassSerializer.Encode(row);
		Assert.NotEqual(row.ID, encoded.ID);
		Assert.Equal(row, ClassSerializer.Decode(encoded));

		// A map object with nested classes, as the map file holds it.
		var obj = new MapObjectData
		{
			Id = 10001, SeqId = 2, Index = 37, Position = "{\"x\":1,\"y\":0,\"z\":2}", Options = new[] { "a", "b" },
			RoamRoads = new[] { new RoamRoad { IsSwitch = true, ReplayType = RoamRoad.PlayType.Reverse, WayPoints = new[] { new WayPoint { Index = 5, StayTime = 0.5f } } } }
		};
		string json = ClassSerializer.ToJson(obj);
		var back = ClassSerializer.JsonTo<MapObjectData>(json);
		// Comparing the JSON text of the round trip checks every nested array and class at once,
		// where comparing the objects would only compare array references.
		Assert.Equal(json, ClassSerializer.ToJson(back));
		Assert.Equal((37, "b", RoamRoad.PlayType.Reverse, 0.5f), (back.Index, back.Options[1], back.RoamRoads[0].ReplayType, back.RoamRoads[0].WayPoints[0].StayTime));

		// A packet with a list of rows and the inherited error code.
		var response = new RankResponse { BaseErrorCode = "NotRanked", RankDatas = new[] { new RankData { Rank = 1, Nickname = "Bun", RecordMs = 12345, SkinId = 40001 } } };
		// Only a round trip through JSON is checked, and it must keep the base packet's error code
		// along with the list of rows.
		var packet = ClassSerializer.JsonTo<RankResponse>(ClassSerializer.ToJson(response));
		Assert.Equal(("NotRanked", "Bun", 12345), (packet.BaseErrorCode, packet.RankDatas[0].Nickname, packet.RankDatas[0].RecordMs));
	}

	[Fact]
	public void TablesGiveTheDefaultRowForAMissingIdOrKey()
	{
		BootToTitle();
		// A missing key or id gives a default row with ID 0 instead of null, for the string-keyed
		// text table and the int-keyed item table alike.
		Assert.False(GameMgr.DataMgr.TextDataMgr.IsExist("UI_NoSuchKey"));
		Assert.Equal(0, GameMgr.DataMgr.TextDataMgr.GetData("UI_NoSuchKey").ID);
		Assert.False(GameMgr.DataMgr.ItemDataMgr.IsExist(-5));
		Assert.Equal(0, GameMgr.DataMgr.ItemDataMgr.GetData(-5).ID);
	}

	[Fact]
	public void AdsPolicyKeepsIntervalAndDailyCapFromConfigInPrefs()
	{
		BootToTitle();
		// The interval is in seconds, as the AddSeconds calls below use it, and the count is the
		// most videos allowed per day.
		int interval = Persistent.CommonConfigData.AdVideoInterval, cap = Persistent.CommonConfigData.AdVideoCount;
		Assert.True(interval > 0 && cap > 0);
		// A new AdsMgr reads its counts from prefs, as after a restart.
		AdsMgr NewAds()
		{
			// Each call makes a new AdsMgr, which reads the last time and count from prefs.
			var ads = new GameObject("Ads").AddComponent<AdsMgr>();
			ads.Init(true, false);
			ads.SetMediatorConfig();
			return ads;
		}
		void Last(DateTime time, int count)
		{
			// The time is stored to the second, so an offset of two seconds beyond the interval is
			// enough to clear it.
			PlayerPrefsMgr.SetString("AdLastVideoTime", time.ToString("yyyy-MM-dd HH:mm:ss"));
			PlayerPrefsMgr.SetInt("AdLastVideoCount", count);
		}

		// Yesterday's count is at the cap, but the day has changed, so a video is offered.
		Last(DateTime.Now.AddDays(-1), cap);
		AdsMgr first = NewAds();
		Assert.Equal(AdsMgr.AdType.Video, first.GetAd(true));
		bool? shown = null;
		Assert.True(first.ShowAd(AdsMgr.AdType.Video, (type, ok) => shown = ok));
		Assert.True(TestGame.WaitFor(() => shown != null, 10f));
		// The show after the day change restarts the count at 1 instead of raising it past the
		// cap.
		Assert.Equal(1, PlayerPrefsMgr.GetInt("AdLastVideoCount"));
		// Just after a show the interval blocks the checked request, while the unchecked one still
		// offers a video.
		Assert.Equal(AdsMgr.AdType.None, first.GetAd(true));
		Assert.Equal(AdsMgr.AdType.Video, first.GetAd(false));

		// Interval passed and one below the cap gives a video; at the cap, with the same time,
		// nothing is offered.
		Last(DateTime.Now.AddSeconds(-interval - 2), cap - 1);
		Assert.Equal(AdsMgr.AdType.Video, NewAds().GetAd(true));
		Last(DateTime.Now.AddSeconds(-interval - 2), cap);
		AdsMgr open = NewAds();
		Assert.Equal(AdsMgr.AdType.None, open.GetAd(true));

		// The same session the next day: the cap was the last day's, the first show counts 1.
		typeof(AdsMgr).GetField("_lastVideoTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(open, DateTime.Now.AddDays(-1));
		// Only the in-memory time of this instance is moved back a day; prefs still hold the cap,
		// yet the instance offers a video and the show counts 1.
		Assert.Equal(AdsMgr.AdType.Video, open.GetAd(true));
		Assert.True(open.ShowAd(AdsMgr.AdType.Video));
		Assert.Equal(1, PlayerPrefsMgr.GetInt("AdLastVideoCount"));
	}

	[Fact]
	public void OverlappingLoadsOfOneUncachedAssetBothReachTheirCallbacks()
	{
		BootToTitle();
		// With the cache empty, both loads of each asset start before either has finished.
		ResourceMgr.ClearCache();
		var got = new System.Collections.Generic.List<UnityEngine.Object>();
		// Two rounds of three loads start in the same frame, so each asset has two loads in flight
		// at once.
		for (int i = 0; i < 2; i++)
		{
			Persistent.Instance.StartCoroutine(ResourceMgr.LoadPrefabAsync("Prefab/Effect/Eff_Buff", got.Add));
			Persistent.Instance.StartCoroutine(ResourceMgr.LoadTexture2DAsync("Icon/Map/Overlap", got.Add));
			Persistent.Instance.StartCoroutine(ResourceMgr.LoadAudioClipAsync(ResourceMgr.FxPath, "Overlap", got.Add));
		}
		// All six callbacks must fire within one second of frames, none of them null.
		Assert.True(TestGame.WaitFor(() => got.Count == 6, 1f));
		Assert.DoesNotContain(null, got);
	}

	/// <summary>
	/// Records each message as "message:id " in order and keeps the sender last seen.
	/// </summary>
	class Listener : IMessageListener<BaseObject>
	{
		public string Got = "";
		public BaseObject Last;
		public void OnMessage(string message, BaseObject obj) => Got += message + ":" + (Last = obj).GetId() + " ";
	}

	[Fact]
	public void BaseObjectFromDataHasKeyedPartsQueuedMessagesAndContacts()
	{
		BootToTitle();
		BaseObject a = BaseObjectFactory.CreateManually(new ObjectData { ID = 7, ResourceName = "Prefab/Effect/Eff_Buff", Components = new[] { "CSphereCollider" } });
		BaseObject b = BaseObjectFactory.CreateManually(new ObjectData { ID = 8, ResourceName = "Prefab/Effect/Eff_Buff", Components = new[] { "CBoxCollider" } });
		b.tag = "Enemy";
		var listener = new Listener();
		a.AddListener("Hello", listener);
		a.AddListener(ColliderMessage.Collide, listener);
		// StartComponent succeeds for a component named in the object's data and fails for one it
		// does not have.
		Assert.True(a.StartComponent("CSphereCollider") && b.StartComponent("CBoxCollider"));
		Assert.False(a.StartComponent("CBoxCollider"));

		// A queued message waits for the next ManagedUpdate; overlapping bodies report a contact.
		a.EnqueueMessage("Hello", b);
		// Nothing reaches the listener before ManagedUpdate delivers the queue.
		Assert.Equal("", listener.Got);
		a.ManagedUpdate();
		// Moving b 0.2 along x from a makes the two colliders overlap.
		b.Transform.position = a.Transform.position + new Vector3(0.2f, 0, 0);
		Assert.True(TestGame.WaitFor(() => listener.Got.Contains("Collide:8"), 1f));
		// The queued Hello is delivered before the contact, so it heads the record.
		Assert.StartsWith("Hello:8 ", listener.Got);

		// The base part adds a collider of a kind the engine can add.
		BaseObject c = BaseObjectFactory.CreateManually(new ObjectData { ID = 9, ResourceName = "Prefab/Effect/Eff_Buff", Components = new[] { "CColliderBase" } });
		// The base collider part on its own gets a BoxCollider.
		Assert.IsType<BoxCollider>(c.GetComponent<CColliderBase>("CColliderBase").Collider);
	}

	// The twin pad's drag carries its direction from the drag start (x, y), its length (z) and its angle.
	[Fact]
	public void TwinTouchPadDragCarriesItsDirection()
	{
		BootToTitle();
		var pad = new GameObject("Pad").AddComponent<TwinTouchPad>();
		// The pad needs its touch area before Init.
		pad.TouchArea = pad.gameObject.AddComponent<RectTransform>();
		pad.Init();
		var listener = new Listener();
		pad.AddListener("InputDrag", listener);
		// The drag runs from (100, 100) to (130, 140): a delta of (30, 40), length 50, y direction
		// 40 / 50 = 0.8, and an angle of atan2(40, 30) = 53.13 degrees.
		pad.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(100, 100) });
		pad.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(130, 140) });
		// The pad hands the drag to listeners through the sent object's transform: direction and
		// length in its local position, the angle in its rotation.
		Vector3 drag = listener.Last.Transform.localPosition;
		Assert.Equal(0.8f, drag.y, 3);
		Assert.Equal(50f, drag.z, 3);
		Assert.Equal(53.13f, listener.Last.Transform.eulerAngles.y, 2);
	}

	// An async scene load shows the loading bar; a formatted label keeps its arguments when the language changes.
	[Fact]
	public void AsyncLoadShowsTheBarAndFormattedLabelsKeepTheirArguments()
	{
		BootToTitle();
		Persistent.SceneMgr.MoveSceneAsync("TitleScene", SceneChangeType.Normal);
		// The bar is already on right after the call, before any frame runs.
		Assert.True(Persistent.LoadingMgr.LoadingBarRoot.activeSelf);

		var label = new GameObject("Label").AddComponent<LocalizeTextMeshPro>();
		// The key's text is formatted with the two arguments.
		label.SetText("UI_BuyConfirm", "7731", "8842");
		// A language change makes the label render again; it must substitute the same arguments
		// and leave no raw placeholder.
		SystemEventMgr.DispatchMessage("ChangeLanguage", null);
		Assert.Contains("7731", label.Text.text);
		Assert.DoesNotContain("{0}", label.Text.text);
	}
}
