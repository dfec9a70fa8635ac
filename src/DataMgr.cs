/*
 * Holds one table manager per game data table and fills them from one of two sources.
 * LoadDataTables reads each table synchronously, either from raw text files or from Resources.
 * LoadAssetBundleDataTables is a coroutine that reads tables from asset bundles one after another.
 * Every manager ignores a repeat load once it has succeeded, so running both paths, or either one
 * twice, leaves tables that are already loaded as they are. A table that fails to load keeps its
 * LoadDone flag false and stays empty, and the remaining tables are still attempted.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Common;
using DataClass;
using RB;

public class DataMgr
{
	/// <summary>
	/// Managers with a second type argument also index rows by a key. String keys use ordinal
	/// comparison, so lookups are case-sensitive and culture-independent: "Title" and "title" are
	/// different scenes.
	/// </summary>
	public DataTableMgr<SceneData, string>		SceneDataMgr		= new DataTableMgr<SceneData, string>(StringComparer.Ordinal);
	public DataTableMgr<ObjectData>				ObjectDataMgr			= new DataTableMgr<ObjectData>();
	public DataTableMgr<ShopData>				ShopDataMgr				= new DataTableMgr<ShopData>();
	/// <summary>
	/// Color and effect keys are compared with the comparer nested in their own data type, passed
	/// in as its default value.
	/// </summary>
	public DataTableMgr<ColorData, ColorKey>	ColorDataMgr			= new DataTableMgr<ColorData, ColorKey>(default(ColorData.KeyComparer));
	public DataTableMgr<TextData, string>		TextDataMgr				= new DataTableMgr<TextData, string>(StringComparer.Ordinal);
	public DataTableMgr<SoundData, string>		SoundDataMgr			= new DataTableMgr<SoundData, string>(StringComparer.Ordinal);
	public DataTableMgr<ClientConfigData>		ClientConfigDataMgr		= new DataTableMgr<ClientConfigData>();
	public DataTableMgr<MapData>				MapDataMgr				= new DataTableMgr<MapData>();
	public DataTableMgr<ItemData>				ItemDataMgr				= new DataTableMgr<ItemData>();
	public DataTableMgr<SkinData>				SkinDataMgr				= new DataTableMgr<SkinData>();
	public DataTableMgr<GachaBoxData>			GachaBoxDataMgr			= new DataTableMgr<GachaBoxData>();
	public DataTableMgr<ComponentData, string>	ComponentDataMgr		= new DataTableMgr<ComponentData, string>(StringComparer.Ordinal);
	public DataTableMgr<EffectData, EffectKey>	EffectDataMgr			= new DataTableMgr<EffectData, EffectKey>(default(EffectData.KeyComparer));
	public DataTableMgr<RewardData>				RewardDataMgr			= new DataTableMgr<RewardData>();
	public DataTableMgr<ProbabilityData>		ProbabilityDataMgr		= new DataTableMgr<ProbabilityData>();
    public DataTableMgr<RewardSetData>			RewardSetDataMgr		= new DataTableMgr<RewardSetData>();

	/// <summary>
	/// useRawData is passed on to every manager, and isLocal is true in every call here. When raw
	/// data is off, the text therefore comes from Resources under DataTable/ rather than from the
	/// asset bundle folder on disk.
	/// </summary>
	public void LoadDataTables(bool useRawData)
	{
		// The client config table goes first; its row with ID 0 is what GameMgr.ClientConfigData
		// returns.
		this.ClientConfigDataMgr.LoadDataTable("ClientConfigDataTable", useRawData, true);
		this.SceneDataMgr.LoadDataTable("SceneDataTable", useRawData, true);
		this.ObjectDataMgr.LoadDataTable("ObjectDataTable", useRawData, true);
		this.MapDataMgr.LoadDataTable("MapDataTable", useRawData, true);
		this.ItemDataMgr.LoadDataTable("ItemDataTable", useRawData, true);
		this.SkinDataMgr.LoadDataTable("SkinDataTable", useRawData, true);
		this.GachaBoxDataMgr.LoadDataTable("GachaBoxDataTable", useRawData, true);
		this.ShopDataMgr.LoadDataTable("ShopDataTable", useRawData, true);
		this.SoundDataMgr.LoadDataTable("SoundDataTable", useRawData, true);
		this.ComponentDataMgr.LoadDataTable("ComponentDataTable", useRawData, true);
		this.TextDataMgr.LoadDataTable("TextDataTable", useRawData, true);
		this.EffectDataMgr.LoadDataTable("EffectDataTable", useRawData, true);
		this.RewardDataMgr.LoadDataTable("RewardDataTable", useRawData, true);
		this.ColorDataMgr.LoadDataTable("ColorDataTable", useRawData, true);
		this.ProbabilityDataMgr.LoadDataTable("ProbabilityDataTable", useRawData, true);
        this.RewardSetDataMgr.LoadDataTable("RewardSetDataTable", useRawData, true);
	}

	/// <summary>
	/// Must be run as a coroutine. Each yield waits for one table's bundle load to finish before
	/// the next one starts, so tables load strictly in the listed order.
	/// </summary>
	public IEnumerator LoadAssetBundleDataTables()
	{
		yield return Persistent.Instance.StartCoroutine(this.ClientConfigDataMgr.LoadFromAssetBundle("clientconfigdatatable", "ClientConfigDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.SceneDataMgr.LoadFromAssetBundle("scenedatatable", "SceneDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.ObjectDataMgr.LoadFromAssetBundle("objectdatatable", "ObjectDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.MapDataMgr.LoadFromAssetBundle("mapdatatable", "MapDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.ItemDataMgr.LoadFromAssetBundle("itemdatatable", "ItemDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.SkinDataMgr.LoadFromAssetBundle("skindatatable", "SkinDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.GachaBoxDataMgr.LoadFromAssetBundle("gachaboxdatatable", "GachaBoxDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.ShopDataMgr.LoadFromAssetBundle("shopdatatable", "ShopDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.SoundDataMgr.LoadFromAssetBundle("sounddatatable", "SoundDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.ComponentDataMgr.LoadFromAssetBundle("componentdatatable", "ComponentDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.TextDataMgr.LoadFromAssetBundle("textdatatable", "TextDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.EffectDataMgr.LoadFromAssetBundle("effectdatatable", "EffectDataTable.txt"));
		yield return Persistent.Instance.StartCoroutine(this.RewardDataMgr.LoadFromAssetBundle("rewarddatatable", "RewardDataTable.txt"));
		// The probability and reward-set tables are not requested here, so after this coroutine
		// they are filled only if LoadDataTables has also run.
		yield return Persistent.Instance.StartCoroutine(this.ColorDataMgr.LoadFromAssetBundle("colordatatable", "ColorDataTable.txt"));
	}

}
