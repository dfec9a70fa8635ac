// Rows of the data tables DataMgr and Persistent load; JSON keys are the member names.
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace DataClass
{
	#region Interface

	/// <summary>
	/// A table row found by its ID.
	/// </summary>
	public interface IBaseData
	{
		int ID { get; }
	}

	/// <summary>
	/// A table row found by its ID and also by its Key.
	/// </summary>
	public interface IBaseData<TKey>
	{
		int ID { get; }
		TKey Key { get; }
	}

	#endregion Interface

	#region Config

	/// <summary>
	/// The game's settings; the table holds one row with ID 0.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct ClientConfigData : IBaseData
	{
		public int ID;
		public int[] DefaultMapIds;			// [0] title, [1] gacha, [2] credits backdrop maps
		public int DefaultGoldId;			// object id of gold
		public int PlayerBaseObjectId;
		public int PressTime;				// per-mil seconds
		public int[] TileStackOptions;		// [0] stack below, [1] stack above
		public int DataLinkCodeInterval;	// seconds
		public string[] ResourcePaths;		// indexed by ResourcePath

		int IBaseData.ID => ID;

		/// <summary>
		/// The path (or format string) configured for the given ResourcePath.
		/// </summary>
		public string GetResourcePath(ResourcePath path)
		{
			return ResourcePaths[(int)path];
		}
	}

	/// <summary>
	/// Settings shared by every build; one row with ID 0, read at boot.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct CommonConfigData : IBaseData
	{
		public int ID;
		public int[] Resolution;			// reference [width, height]
		public int AdVideoInterval;
		public int AdVideoCount;
		public int AdNormalInterval;
		public int AdNormalCount;
		public int AdTimeout;
		public CountryCode DefaultCountryCode;
		public string DevMailAddress;
		public string PolicyServerUrl;		// where ConnectionMgr asks for the server policy

		int IBaseData.ID => ID;
	}

	/// <summary>
	/// Store links of this build; one row with ID 0.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct BuildConfigData : IBaseData
	{
		public int ID;
		public string[] GoogleMarketURL;	// indexed by RuntimeAppType
		public string[] GoogleAppRateURL;	// indexed by RuntimeAppType
		public string CompanyURL;

		int IBaseData.ID => ID;
	}

	#endregion Config

	#region Keyed

	/// <summary>
	/// A localised text, one string per CountryCode.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct TextData : IBaseData<string>
	{
		public int ID;
		public string Key;
		public string KR;
		public string EN;
		public string CN;

		int IBaseData<string>.ID => ID;
		string IBaseData<string>.Key => Key;
	}

	[Serializable]
	[ClassSerialize]
	public struct SoundData : IBaseData<string>
	{
		public int ID;
		public string Key;
		public SoundType Type;
		public string ResourceName;

		int IBaseData<string>.ID => ID;
		string IBaseData<string>.Key => Key;
	}

	/// <summary>
	/// Per-scene data keyed by scene name; SoundKeys[0] is the scene's BGM.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct SceneData : IBaseData<string>
	{
		public int ID;
		public string Key;
		public string[] SoundKeys;

		int IBaseData<string>.ID => ID;
		string IBaseData<string>.Key => Key;
	}

	/// <summary>
	/// A colour (0-255 channels) keyed by ColorKey.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct ColorData : IBaseData<ColorKey>
	{
		public int ID;
		public ColorKey Key;
		public int R;
		public int G;
		public int B;
		public int A;

		int IBaseData<ColorKey>.ID => ID;
		ColorKey IBaseData<ColorKey>.Key => Key;

		public struct KeyComparer : IEqualityComparer<ColorKey>
		{
			public bool Equals(ColorKey lhs, ColorKey rhs)
			{
				return lhs == rhs;
			}

			public int GetHashCode(ColorKey key)
			{
				return (int)key;
			}
		}
	}

	/// <summary>
	/// An effect prefab keyed by EffectKey, placed at LocalPosition under its parent.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct EffectData : IBaseData<EffectKey>
	{
		public int ID;
		public EffectKey Key;
		public string ResourceName;
		public float[] LocalPosition;		// [x, y, z]

		int IBaseData<EffectKey>.ID => ID;
		EffectKey IBaseData<EffectKey>.Key => Key;

		public Vector3 GetLocalPosition()
		{
			return new Vector3(LocalPosition[0], LocalPosition[1], LocalPosition[2]);
		}

		public struct KeyComparer : IEqualityComparer<EffectKey>
		{
			public bool Equals(EffectKey lhs, EffectKey rhs)
			{
				return lhs == rhs;
			}

			public int GetHashCode(EffectKey key)
			{
				return (int)key;
			}
		}
	}

	/// <summary>
	/// Settings of a RabbitComponent, keyed by its component key.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct ComponentData : IBaseData<string>
	{
		public int ID;
		public string Key;
		public ComponentType Type;
		public ComponentSubType SubType;
		public int[] Options;				// per-mil values, tile ids, ... per component
		public int RunTime;					// per-mil seconds
		public string[] SoundKeys;
		public EffectKey[] EffectKeys;
		public int DescriptionId;
		public string[] TargetSubTypes;

		int IBaseData<string>.ID => ID;
		string IBaseData<string>.Key => Key;
	}

	#endregion Keyed

	#region Game

	[Serializable]
	[ClassSerialize]
	public struct MapData : IBaseData
	{
		public int ID;
		public int NameId;
		public string ResourceName;			// map file under DataTable/MapData/
		public int Type;					// map category (LevelButton colour index)
		public bool Locked;
		public int UnlockCost;
		public int PrevMapId;
		public int NextMapId;
		public int RewardId;
		public int MissionRecordMs;
		public bool IsShowRank;
		public bool IsShow;
		public int ShowOrder;
		public string Creator;
		public int[] Gold;					// [min, max], or [x, 0] for an area-based chance
		public int X;
		public int Y;

		int IBaseData.ID => ID;
	}

	[Serializable]
	[ClassSerialize]
	public struct ObjectData : IBaseData
	{
		public int ID;
		public RabbitObjectType Type;
		public string SubType;
		public int NameId;
		public string ResourceName;
		public int Speed;					// per-mil
		public int JumpHeight;				// per-mil
		public int Sight;
		public StateFlag[] StateFlags;
		public string[] Components;
		public string[] SoundKeys;
		public EffectKey[] EffectKeys;

		int IBaseData.ID => ID;
	}

	[Serializable]
	[ClassSerialize]
	public struct SkinData : IBaseData
	{
		public int ID;
		public int ObjectId;
		public int Grade;

		int IBaseData.ID => ID;

		/// <summary>
		/// Key of a skin in the account's skin dictionary: the skin id itself.
		/// </summary>
		public static int GetKey(int skinId)
		{
			return skinId;
		}
	}

	[Serializable]
	[ClassSerialize]
	public struct ShopData : IBaseData
	{
		public enum SaleDuration
		{
			Always = 0,
			Once,
		}

		public enum TabType
		{
			None = 0,
			Gem,
		}

		/// <summary>
		/// Older name of the price types: RealPayment is Cash.
		/// </summary>
		public static class PriceTypeEnum
		{
			public const DataClass.PriceType RealPayment = DataClass.PriceType.Cash;
		}

		public int ID;
		public int ItemId;
		public int Amount;
		public int DescriptionId;
		public float Price;
		public PriceType PriceType;
		public SaleDuration SaleType;
		public TabType Tab;
		public bool Show;

		int IBaseData.ID => ID;

		/// <summary>
		/// The store's product id: the row ID, in the same (encoded or decoded) form as the row.
		/// </summary>
		public int GetStockId()
		{
			return ID;
		}
	}

	[Serializable]
	[ClassSerialize]
	public struct ItemData : IBaseData
	{
		public enum ItemType
		{
			None = 0,
			Misc,
			Skin,
			GachaBox,
			Gold,
			Jewel,
		}

		public int ID;
		public ItemType Type;
		public int TypeItemId;				// skin, gacha box or object id, by Type
		public int NameId;
		public string IconName;

		int IBaseData.ID => ID;

		/// <summary>
		/// Key of an item in the account's item dictionary: the item id itself.
		/// </summary>
		public static int GetKey(int itemId)
		{
			return itemId;
		}
	}

	[Serializable]
	[ClassSerialize]
	public struct GachaBoxData : IBaseData
	{
		public const int IdBase = 50000;

		public int ID;
		public int NameId;
		public int ObjectId;

		int IBaseData.ID => ID;

		/// <summary>
		/// Box ids are the box key plus 50000; this gives the key.
		/// </summary>
		public static int GetKey(int id)
		{
			return id - IdBase;
		}
	}

	/// <summary>
	/// Amount has one entry (fixed) or two ([min, max) random).
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct RewardData : IBaseData
	{
		public int ID;
		public int ItemId;
		public int[] Amount;

		int IBaseData.ID => ID;
	}

	/// <summary>
	/// A weighted reward set: Datas is [rewardId, weight, rewardId, weight, ...].
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct RewardSetData : IBaseData
	{
		public int ID;
		public string Type;
		public string Reason;
		public int[] Datas;
		public int DescriptionId;

		int IBaseData.ID => ID;
	}

	/// <summary>
	/// Gacha odds of the box with the same ID: Datas is [skinId, weight, ...].
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public struct ProbabilityData : IBaseData
	{
		public int ID;
		public int[] Datas;

		int IBaseData.ID => ID;
	}

	#endregion Game
}
