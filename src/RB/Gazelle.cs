/*
 * A jumper that applies the base move timing, then starts RapidDirection while it keeps its
 * direction and stops it after a turn.
 */
using Data;
using DataClass;
using UnityEngine;

namespace RB
{
	public class Gazelle : BaseJumper
	{
	    public Gazelle()
		{
		}

		protected override void OnDirectionChanged()
		{
			base.OnDirectionChanged ();

			if (LastDirection == CurrentDirection)
			{
				StartComponent ("RapidDirection");
			}
			else
			{
				StopComponent ("RapidDirection");
			}
		}
	}
}
