/*
 * A jumper that, when eaten, starts the eater's RapidOnChipmunk component and passes PerMil of its
 * RunTime to Eat; an eater without that component gets 1.5f.
 */
using Data;
using DataClass;
using UnityEngine;

namespace RB
{
	public class Chipmunk : BaseJumper
	{
	    public Chipmunk()
		{
		}

		public override void Eaten(RabbitObject obj)
		{
			if (obj.HasComponent ("RapidOnChipmunk") == true)
			{
				var compData = GameMgr.DataMgr.ComponentDataMgr.GetData ("RapidOnChipmunk");
				obj.StartComponent ("RapidOnChipmunk");
				obj.Eat(this, BRIVETIXUtil.PerMil(compData.RunTime));
			}
			else
			{
				obj.Eat(this, 1.5f);
			}
		}
	}
}
