namespace Solvovex.gc_sdk.gc_client.gc_generic
{
	public abstract partial class GCServerRelay
	{
		/// <summary>
		/// Fetches a nonce for the action from the relay's own server (its get_url()), then sends
		/// again with it; without a nonce the relay finishes with the error.
		/// </summary>
		protected void get_nonce(string action)
		{
			var get_url = GetType().GetMethod("get_url", System.Type.EmptyTypes);
			string url = get_url == null ? null : get_url.Invoke(this, null) as string;
			if (!string.IsNullOrEmpty(url))
			{
				GetNonce.set_url(url);
			}

			GetNonce nonce_relay = new GetNonce(action);
			nonce_relay.on_call_finished_event += (relay) =>
			{
				if (!string.IsNullOrEmpty(nonce_relay.Nonce))
				{
					Nonce = nonce_relay.Nonce;
					send();
					return;
				}

				int code = (int)(nonce_relay.ResponseErrorCode == GetNonce.ErrorCode.None ? GetNonce.ErrorCode.MissingNonce : nonce_relay.ResponseErrorCode);
				string message = string.IsNullOrEmpty(nonce_relay.ResponseErrorMessage) ? "No nonce was returned." : nonce_relay.ResponseErrorMessage;
				process_server_response(Dispatch.failure(code, message));
			};
			nonce_relay.send();
		}
	}
}
