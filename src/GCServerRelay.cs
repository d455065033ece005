using System;
using System.Collections.Generic;

namespace Solvovex.gc_sdk.gc_client.gc_generic
{
	/// <summary>
	/// One request to a game server: a relay builds its data, sends it through a Dispatch, reads the
	/// reply in process_server_response and raises on_call_finished_event when it is done.
	/// </summary>
	public abstract partial class GCServerRelay
	{
		public const string DATA_KEY = "data";
		public const string SUCCESS_KEY = "success";
		public const string NONCE_KEY = "nonce";
		public const string ERROR_STR_KEY = "errorstr";
		public const string ERROR_CODE_KEY = "code";

		public event Action<GCServerRelay> on_call_finished_event;

		/// <summary>
		/// The one-time value a secure action sends with its data.
		/// </summary>
		public string Nonce { get; protected set; }

		public bool RequiresNonce { get; protected set; }

		protected GCServerRelay()
		{
		}

		public abstract void send();

		/// <summary>
		/// Receives the Dispatch result: "success", "data" and, on failure, "code", "errorstr" and "err".
		/// </summary>
		protected virtual void process_server_response(Dictionary<string, object> response_data)
		{
			invoke_on_call_finished_event();
		}

		protected void invoke_on_call_finished_event()
		{
			if (on_call_finished_event != null)
			{
				on_call_finished_event(this);
			}
		}
	}
}
