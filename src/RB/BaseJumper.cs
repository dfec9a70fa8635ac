/*
 * Builds the same components as a creeper, except that CMovement keeps its own height ratio.
 * Because Init is not overridden, nothing here adds the Walking flag, so DynamicObject.FloorCheck
 * returns early unless that flag is set elsewhere.
 */
using Data;
using DataClass;
using UnityEngine;

namespace RB
{
	public class BaseJumper : DynamicObject
	{
		public BaseJumper()
		{
		}

		public override void OnInitFinished()
		{
			AddComponent ("Collision");
			var compMove = new CMovement();
			compMove.SetKey ("Move");
			AddComponent (compMove);

			if (!HasFlag (StateFlag.Player))
			{
				var compBC = new CBehaviourController ();
				compBC.SetKey ("BehaviourController");
				AddComponent (compBC);

				compBC.AddComponent ("Patrol", new CPatrol ());
				compBC.AddComponent ("Return",new CReturn ());
				compBC.AddComponent ("Trace", new CTrace ());
				compBC.AddComponent ("Roaming", new CRoaming ());
				compBC.SetCurrentComponent ("Patrol");
			}
		}
	}
}
