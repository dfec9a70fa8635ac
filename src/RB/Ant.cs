/*
 * An ant creeper that gets pressed when an object carrying the CanTrampleAnt component collides
 * with it. Other messages are ignored.
 */
using Data;
using DataClass;

using UnityEngine;

namespace RB
{
	public class Ant : BaseCreeper
	{
	    public Ant()
		{
		}

	    public override void OnMessageSub (string message, RabbitObject obj)
		{
			switch (message)
			{
			case "OnCollision":
				if (obj.HasComponent ("CanTrampleAnt") == true)
				{
					Press ();
				}
				
				break;
			}
		}
	}
}
