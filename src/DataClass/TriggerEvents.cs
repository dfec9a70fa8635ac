// The events a TriggerZone runs on the object that fires it; each is stored in the map file as JSON.
using Common;
using RB;
using UnityEngine;

namespace DataClass
{
	/// <summary>
	/// One event of a TriggerZone.
	/// </summary>
	public interface ITriggerEvent
	{
		string ToJson();
		void Process(RabbitObject obj);
		void ManagedUpdate();
	}

	/// <summary>
	/// Base of the events: T is the event class itself, so JsonTo and ToJson know its members.
	/// </summary>
	public abstract class TriggerEvent<T> : ITriggerEvent where T : TriggerEvent<T>, new()
	{
		/// <summary>
		/// Reads an event from its JSON; an empty text gives an event with default settings.
		/// </summary>
		public static T JsonTo(string data)
		{
			if (string.IsNullOrEmpty(data))
			{
				return new T();
			}
			return ClassSerializer.JsonTo<T>(data) ?? new T();
		}

		public string ToJson()
		{
			return ClassSerializer.ToJson((T)this);
		}

		/// <summary>
		/// Runs the event on obj, the object that fired the zone.
		/// </summary>
		public abstract void Process(RabbitObject obj);

		public virtual void ManagedUpdate()
		{
		}
	}

	/// <summary>
	/// One entry of a zone's option list: the event kind and its JSON.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventData
	{
		public TriggerEvent EventType;
		public string Data;
	}

	#region Event data

	[ClassSerialize]
	public class TalkData
	{
		public int TextId;
		public float Time = 1.5f;
	}

	[ClassSerialize]
	public class EmotionEventData
	{
		public Emotion Emotion;
		public float Time = 1.5f;
	}

	[ClassSerialize]
	public class DisappearEventData
	{
		public float Delay;			// seconds before the object goes
	}

	[ClassSerialize]
	public class RotateEventData
	{
		public DirectionType Direction;
	}

	[ClassSerialize]
	public class EffectEventData
	{
		public EffectKey EffectKey;
	}

	[ClassSerialize]
	public class ChangeSkinEventData
	{
		public int SkinId;
	}

	[ClassSerialize]
	public class RandomSpawnEventData
	{
		public int Index;			// grid index to spawn on
	}

	[ClassSerialize]
	public class TeleportEventData
	{
		public int Index;			// grid index to move to
	}

	// Named by ClassSerializer; no zone creates it.
	[ClassSerialize]
	public class TriggerEventTeleport
	{
		public TeleportEventData Data = new TeleportEventData();
	}

	#endregion Event data

	#region Events

	/// <summary>
	/// Sets the object's move state (e.g. Stay stops it, Moving lets it go).
	/// </summary>
	[ClassSerialize]
	public class TriggerEventMoveState : TriggerEvent<TriggerEventMoveState>
	{
		public MoveState MoveState;

		public override void Process(RabbitObject obj)
		{
			obj.SetMoveState(MoveState);
		}
	}

	/// <summary>
	/// The object says a text in its dialog balloon.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventTalk : TriggerEvent<TriggerEventTalk>
	{
		public TalkData Data = new TalkData();

		public override void Process(RabbitObject obj)
		{
			if (obj.GetDialog())
			{
				obj.GetDialog().Dialog(TextLoader.GetText(Data.TextId), true, Data.Time);
			}
		}
	}

	/// <summary>
	/// The object shows an emotion in its dialog balloon.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventEmotion : TriggerEvent<TriggerEventEmotion>
	{
		public EmotionEventData Data = new EmotionEventData();

		public override void Process(RabbitObject obj)
		{
			if (obj.GetDialog())
			{
				obj.GetDialog().Dialog(Data.Emotion, true, Data.Time);
			}
		}
	}

	/// <summary>
	/// The object disappears (sleeps), at once or after Delay seconds.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventDisappear : TriggerEvent<TriggerEventDisappear>
	{
		public DisappearEventData Data = new DisappearEventData();

		public override void Process(RabbitObject obj)
		{
			if (Data.Delay <= 0f)
			{
				obj.ReserveSleep();
			}
			else
			{
				obj.SmartSleep(Data.Delay);
			}
		}
	}

	/// <summary>
	/// Turns the object to face a direction.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventRotate : TriggerEvent<TriggerEventRotate>
	{
		public RotateEventData Data = new RotateEventData();

		public override void Process(RabbitObject obj)
		{
			obj.SetSpinDirection(Data.Direction);
		}
	}

	/// <summary>
	/// Plays an effect on the object.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventEffect : TriggerEvent<TriggerEventEffect>
	{
		public EffectEventData Data = new EffectEventData();

		public override void Process(RabbitObject obj)
		{
			EffectMgr.PlayEffect(Data.EffectKey, obj.Transform);
		}
	}

	/// <summary>
	/// The object takes the mesh and materials of a skin, as the player does for a static skin.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventChangeSkin : TriggerEvent<TriggerEventChangeSkin>
	{
		public ChangeSkinEventData Data = new ChangeSkinEventData();

		public override void Process(RabbitObject obj)
		{
			SkinData skinData = GameMgr.DataMgr.SkinDataMgr.GetData(Data.SkinId);
			GameObject skin = RBUtil.CreateObject(skinData.ObjectId);
			if (skin == null)
			{
				return;
			}

			MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
			MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
			if (meshFilter && skin.GetComponent<MeshFilter>())
			{
				meshFilter.mesh = skin.GetComponent<MeshFilter>().mesh;
			}
			if (meshRenderer && skin.GetComponent<MeshRenderer>())
			{
				meshRenderer.materials = skin.GetComponent<MeshRenderer>().materials;
			}
			Object.DestroyImmediate(skin);
		}
	}

	/// <summary>
	/// Spawns a random skin's object on a grid index.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventRandomSpawn : TriggerEvent<TriggerEventRandomSpawn>
	{
		public RandomSpawnEventData Data = new RandomSpawnEventData();

		public override void Process(RabbitObject obj)
		{
			MapObjectData mapObjectData = new MapObjectData();
			mapObjectData.Index = Data.Index;
			mapObjectData.Position = ClassSerializer.ToJson(new Point3(TileMgr.GetPositionByIndex(Data.Index)));
			RabbitObjectMgr.RandomSpawn(mapObjectData);
		}
	}

	/// <summary>
	/// The object shows its own name in its dialog balloon.
	/// </summary>
	[ClassSerialize]
	public class TriggerEventShowName : TriggerEvent<TriggerEventShowName>
	{
		public override void Process(RabbitObject obj)
		{
			ObjectData objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(obj.GetId());
			if (objectData.NameId != 0 && obj.GetDialog())
			{
				obj.GetDialog().Dialog(TextLoader.GetText(objectData.NameId), false);
			}
		}
	}

	#endregion Events
}
