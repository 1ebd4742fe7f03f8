// Stand-in for the Unity engine: the legacy Analytics calls, logged and kept in a list a host can read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0, InvalidData = 6 }

	public static class Analytics
	{
		/// <summary>For a host: one sent event (a Transaction is named "Transaction" with productId, amount and currency).</summary>
		public sealed class SentEvent
		{
			public string Name;
			public Dictionary<string, object> Parameters;
			public override string ToString() { return Name + " {" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + "}"; }
		}

		/// <summary>For a host: the last events sent, oldest first (at most 1000 are kept).</summary>
		public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
			return Record(customEventName, eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData));
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
		{
			return Record("Transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
		}

		static AnalyticsResult Record(string name, Dictionary<string, object> parameters)
		{
			SentEvent e = new SentEvent { Name = name, Parameters = parameters };
			lock (SentEvents)
			{
				SentEvents.Add(e);
				if (SentEvents.Count > 1000) SentEvents.RemoveAt(0);
			}
			Debug.Log("Analytics: " + e);
			return AnalyticsResult.Ok;
		}
	}
}
