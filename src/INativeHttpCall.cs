/// <summary>
/// What runs an HttpCallRequest on the platform and fills its HttpCallResponse.
/// </summary>
public interface INativeHttpCall
{
	void connect(HttpCallRequest request, HttpCallResponse response);

	void remove_native_call(HttpCallResponse response);

	/// <summary>
	/// Copies the answer into the response.
	/// </summary>
	void complete(HttpCallResponse response);

	/// <summary>
	/// Copies the error into the response.
	/// </summary>
	void complete_with_error(HttpCallResponse response);

	/// <summary>
	/// Seconds.
	/// </summary>
	int default_timeout();
}
