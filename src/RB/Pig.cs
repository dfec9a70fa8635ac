/*
 * A creeper that, when eaten, starts the eater's RapidOnPig component and passes PerMil of its
 * RunTime to Eat; otherwise the eater gets 1.5f.
 */
using Data;
using DataClass;
using UnityEngine;

namespace RB
{
	public class Pig : BaseCreeper
	{
	    public Pig()
		{
		}

		public override void Eaten(RabbitObject obj)
		{
			if (obj.HasComponent ("RapidOnPig") == true)
			{
				var compData = GameMgr.DataMgr.ComponentDataMgr.GetData ("RapidOnPig");
				obj.StartComponent ("RapidOnPig");
				obj.Eat (this, BRIVETIXUtil.PerMil (compData.RunTime));
			}
			else
			{
				obj.Eat (this, 1.5f);
			}
		}
	}
}
