/*
 * Sets up ground-walking creatures. Init adds the Walking flag after the base setup. When init
 * finishes it attaches collision and a movement component with zero height ratio. Non-player
 * objects also get a behaviour controller that starts in Patrol.
 */
using Data;
using DataClass;
using UnityEngine;

namespace RB
{
	public class BaseCreeper : DynamicObject
	{
		public BaseCreeper()
		{
		}

	    public override void Init()
		{
			base.Init ();

			AddFlag (StateFlag.Walking);
		}

		public override void OnInitFinished()
		{
			AddComponent ("Collision");
			CMovement compMove = new CMovement { HeightRatio = 0f };
			compMove.SetKey ("Move");
			AddComponent (compMove);

			if (!HasFlag (StateFlag.Player))
			{
				var compBC = new CBehaviourController ();
				compBC.SetKey ("BehaviourController");
				AddComponent (compBC);

				compBC.AddComponent ("Patrol",new CPatrol ());
				compBC.AddComponent ("Return",new CReturn ());
				compBC.AddComponent ("Trace",new CTrace ());
				compBC.AddComponent ("Roaming",new CRoaming ());
				compBC.SetCurrentComponent ("Patrol");
			}
		}
	}
}
