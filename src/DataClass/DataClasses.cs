// Data classes of the game that are not table rows: account, map objects, packets' payloads.
using System;
using System.Collections.Generic;
using Common;

namespace DataClass
{
	#region Server

	/// <summary>
	/// What the policy server answers: where the game server and assets are, the newest version
	/// and an optional notice (a JSON list of TextData-shaped objects).
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public class ServerPolicy
	{
		public string WebHost;
		public string AssetHost;
		public string ReleaseVersion;
		public bool IsShowNotice;
		public string Notice;
	}

	#endregion Server

	#region Account

	[Serializable]
	[ClassSerialize]
	public struct UserMapData
	{
		public int MapId;
		public int BestRecordMs;
		public int ClearSteps;
		public bool IsMissionClear;
	}

	[Serializable]
	[ClassSerialize]
	public struct UserGachaBoxData
	{
		public int GachaBoxId;
		public int Amount;
	}

	[Serializable]
	[ClassSerialize]
	public struct UserItemData
	{
		public int ItemId;
		public int Amount;
	}

	/// <summary>
	/// The signed-in account in memory; every collection starts empty.
	/// </summary>
	public class AccountData
	{
		public int Oid;
		public string Uuid;
		public string Nickname;
		public int Gold;
		public int Jewel;
		public int CurrentSkinId;
		public int CurrentMapId;
		public Dictionary<int, int> UserSkinDatas = new Dictionary<int, int>();		// key SkinData.GetKey, value encoded skin id
		public Dictionary<int, UserMapData> UserMapDatas = new Dictionary<int, UserMapData>();
		public List<int> UserMapUnlockDatas = new List<int>();
		public Dictionary<int, UserGachaBoxData> UserGachaBoxDatas = new Dictionary<int, UserGachaBoxData>();
		public Dictionary<int, UserItemData> UserItemDatas = new Dictionary<int, UserItemData>();
	}

	/// <summary>
	/// An item granted to the player.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public class RewardResult
	{
		public int ItemId;
		public int Amount;
		public int DescriptionId;
	}

	#endregion Account

	#region Payment

	/// <summary>
	/// A finished store purchase as the billing activity reports it.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public class BillingData
	{
		public string Payload;
		public string PurchaseData;
	}

	[Serializable]
	[ClassSerialize]
	public class PriceData
	{
		public string StockId;
		public string Price;
	}

	[Serializable]
	[ClassSerialize]
	public class PriceDatas
	{
		public PriceData[] Datas;
	}

	#endregion Payment

	#region Map

	/// <summary>
	/// One object placed in a map file.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public class MapObjectData
	{
		public int Id;				// ObjectData id
		public int SeqId;			// unique within the map
		public int Index;			// grid index
		public string Position;		// Point3 JSON
		public string Rotation;		// Point3 JSON (euler angles), may be empty
		public string[] Options;
		public RoamRoad[] RoamRoads;

		public bool HasRoamRoads()
		{
			return RoamRoads != null && 0 < RoamRoads.Length;
		}

		/// <summary>
		/// A deep copy (through JSON).
		/// </summary>
		public MapObjectData Clone()
		{
			return ClassSerializer.JsonTo<MapObjectData>(ClassSerializer.ToJson(this));
		}
	}

	/// <summary>
	/// A path of way points an object roams along.
	/// </summary>
	[Serializable]
	[ClassSerialize]
	public class RoamRoad
	{
		public enum PlayType
		{
			Loop = 0,
			Once,
			Reverse,
		}

		public WayPoint[] WayPoints;
		public bool IsSwitch;			// the road is chosen by a switch
		public PlayType ReplayType;
	}

	[Serializable]
	[ClassSerialize]
	public class WayPoint
	{
		public int Index;
		public float StayTime;			// seconds
	}

	#endregion Map
}
