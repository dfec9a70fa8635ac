/*
 * Global message hub for RabbitObjects. One static MessageMgr stores listeners per message name,
 * and each method forwards to it. Registrations last until they are removed or Reset clears them
 * all.
 */
using System;

using Common;

namespace RB
{
	public static class GameWorld
	{
		private static readonly MessageMgr<RabbitObject> _messageMgr = new MessageMgr<RabbitObject>();

		public static void AddListener(String message, RabbitObject obj)
		{
			_messageMgr.AddListener(message, obj);
		}

		public static void RemoveListener(String message, RabbitObject obj)
		{
			_messageMgr.RemoveListener(message, obj);
		}

		public static void DispatchMessage(String message, RabbitObject obj)
		{	
			_messageMgr.DispatchMessage(message, obj);
		}

		public static void Reset()
		{
			_messageMgr.Clear ();
		}
	}
}
