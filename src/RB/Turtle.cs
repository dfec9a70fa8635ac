/*
 * A creeper with only Patrol and Roaming behaviours that never gets pressed by collisions. When a
 * dynamic object that can move bumps into an unpressed turtle, that object shows an exclamation
 * dialog with 1.5f and is made to try moving again.
 */
using Data;
using DataClass;

using UnityEngine;

namespace RB
{
	public sealed class Turtle : BaseCreeper
	{
		public Turtle()
		{
		}

		public override void OnInitFinished()
		{
			AddComponent ("Collision");
			CMovement compMove = new CMovement { HeightRatio = 0f };
			compMove.SetKey ("Move");
			AddComponent (compMove);

			if (!HasFlag (StateFlag.Player))
			{
				var compBC = new CBehaviourController();
				compBC.SetKey ("BehaviourController");
				AddComponent (compBC);

				compBC.AddComponent ("Patrol", new CPatrol());
				compBC.AddComponent ("Roaming", new CRoaming());
				compBC.SetCurrentComponent ("Patrol");
			}
		}

		public override void OnMessageSub(string message, RabbitObject obj)
		{
			switch (message)
			{
			case "OnCollision":
				if (HasFlag (StateFlag.Pressed))
				{
					return;
				}

				if (obj.GetObjectType () == RabbitObjectType.Dynamic && obj.CanMove ())
				{
					obj.GetDialog ().Dialog (Emotion.Exclamation, true, 1.5f);
					obj.TryMove ();
				}
				
				break;
			}
		}
	}
}
