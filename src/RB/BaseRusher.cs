/*
 * A creeper that can rush. Its component setup matches the creeper's, with an extra Rush behaviour
 * for non-player objects, and being pressed also clears the Rushing flag.
 */
using Data;
using DataClass;

using UnityEngine;

namespace RB
{
	public class BaseRusher : BaseCreeper
	{
		public BaseRusher()
		{
		}

		/// <summary>
		/// base.OnInitFinished is not called, so every component this object needs, including
		/// collision and movement, must be added here.
		/// </summary>
		public override void OnInitFinished()
		{
			AddComponent ("Collision");

			var compMove = new CMovement { HeightRatio = 0f } ;
			compMove.SetKey ("Move");
			AddComponent (compMove);

			if (!HasFlag (StateFlag.Player))
			{
				var compBC = new CBehaviourController ();
				compBC.SetKey ("BehaviourController");
				AddComponent (compBC);

				compBC.AddComponent ("Patrol", new CPatrol ());
				compBC.AddComponent ("Return", new CReturn ());
				compBC.AddComponent ("Trace", new CTrace ());
				compBC.AddComponent ("Roaming", new CRoaming ());
				compBC.AddComponent ("Rush", new CRush ());
				compBC.SetCurrentComponent ("Patrol");
			}
		}

		public override void Press ()
		{
			base.Press ();

			if (HasFlag (StateFlag.Rushing) == true)
			{
				RemoveFlag (StateFlag.Rushing);
			}
		}
	}
}
