// Stands in for the Java side of in-app billing behind AndroidPaymentMgr (com.unity3d.player.UnityPlayer.currentActivity and java.util.Locale): prices from the stock list it is given, and every purchase answered cancelled (unpaid).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

namespace Plugins
{
	public static class Billing
	{
		/// <summary>
		/// Registers the Java classes AndroidPaymentMgr reaches. The player calls this at start; a test may register
		/// another UnityPlayer afterwards (registering a name again replaces it).
		/// </summary>
		public static void Install()
		{
			AndroidJavaRegistry.Register("java.util.Locale", new JavaLocale());
			AndroidJavaRegistry.Register("com.unity3d.player.UnityPlayer", new UnityPlayer(new BillingActivity()));
		}
	}

	// com.unity3d.player.UnityPlayer: only its static field currentActivity is read
	public class UnityPlayer
	{
		public readonly object currentActivity;

		public UnityPlayer(object activity)
		{
			currentActivity = activity;
		}
	}

	// java.util.Locale: AndroidPaymentMgr only fetches the default
	public class JavaLocale
	{
		public static JavaLocale getDefault() => new JavaLocale();

		public override string ToString() => "en_US";
	}

	// The game's activity with its billing methods; the answers go by UnitySendMessage to PaymentMgr on a later frame
	public class BillingActivity
	{
		public const string Price = "$0.99";

		/// <summary>Every purchase is cancelled: nothing is ever paid.</summary>
		public virtual void Request(string stockId, string saleType, string token)
		{
			Debug.Log($"[Billing] purchase of {stockId} ({saleType}) cancelled: nothing is paid");
			SendToPaymentMgr("ResponseCanceled", stockId);
		}

		/// <summary>Answers the PriceDatas JSON it is given with every Price filled in.</summary>
		public void RequestPriceData(string json)
		{
			var priceDatas = Json.Deserialize(json) as Dictionary<string, object>;
			var datas = priceDatas["Datas"] as IList;
			for (int i = 0; i < datas.Count; ++i)
			{
				// An element is either an object or the JSON text of one
				if (datas[i] is string text)
				{
					var data = (Dictionary<string, object>)Json.Deserialize(text);
					data["Price"] = Price;
					datas[i] = Json.Serialize(data);
				}
				else
				{
					((Dictionary<string, object>)datas[i])["Price"] = Price;
				}
			}
			Debug.Log($"[Billing] prices of {datas.Count} stock(s): {Price} each");
			SendToPaymentMgr("ResponsePriceData", Json.Serialize(priceDatas));
		}

		/// <summary>
		/// UnitySendMessage on a later frame to the object carrying the game's PaymentMgr (found by class name,
		/// as the Java side knows no C# type).
		/// </summary>
		protected static void SendToPaymentMgr(string methodName, string message)
		{
			PluginRunner.After(0f, () =>
			{
				var paymentMgr = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == "PaymentMgr");
				if (paymentMgr != null)
					paymentMgr.gameObject.SendMessage(methodName, message);
			});
		}
	}
}
