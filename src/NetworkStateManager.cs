using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// This class supports querying the network time server NTP to return an internet time that's independent of
/// what the user has set their device to. This is useful for the many cloud aspects of the app where local user
/// manipulation of time can result in undesirable outcomes.
/// Note that the implementation is complicated due to the fact that there is no synchronous way to pull DNS server
/// results, and in general there is no good way of detecting internet connectivity on most platforms.
/// </summary>
public class NetworkStateManager : Singleton<NetworkStateManager>
{
	public class NetworkObject
	{
		public Socket Socket;
		public byte[] Data;
		public int Flag;
		public int Received;
		public bool IsConnectTest;
	}

	public delegate void NetworkTypeChangedAction(DeviceUtilities.NetworkType from, DeviceUtilities.NetworkType to);

	private static readonly string[] NTP_SERVERS = { "2.pool.ntp.org", "pool.ntp.org", "0.pool.ntp.org", "1.pool.ntp.org", "3.pool.ntp.org" };

	/// <summary>
	/// Receive timeout in milliseconds, passed straight to System.Threading.Timer as its due time.
	/// </summary>
	private const int TIMEOUT = 3000;                       //Three seconds
	private const int NTP_MESSAGE_SIZE = 48;
	private const int SOCKET_BUFFER_SIZE = 1024;
	private const int UDP_PORT_NUMBER = 123;
	private const int FLAG_RECEIVED = 1;
	private const int FLAG_TIMEOUT = 2;
	/// <summary>
	/// Byte offset of the 64-bit transmit timestamp in the 48-byte NTP reply: 32 bits of seconds,
	/// then 32 bits of binary fraction.
	/// </summary>
	private const byte SERVER_OFFSET = 40;                  // https://tools.ietf.org/html/rfc5905
	private static readonly YieldInstruction CHECK_IS_CONNECTED_CHANGED_POLL_YIELD = new WaitForSeconds( 1.0f );
	/// <summary>
	/// Once DNS has answered at least once, one hostname is re-resolved every 600 seconds; until
	/// then every 10 seconds.
	/// </summary>
	private static readonly YieldInstruction DNS_QUERY_POLL_YIELD = new WaitForSeconds( 600 );
	private static readonly YieldInstruction DNS_QUERY_UNINITIALIZED_POLL_YIELD = new WaitForSeconds( 10.0f );
	private static readonly YieldInstruction CONNECTION_TEST_POLL_YIELD = new WaitForSeconds( 10.0f );
	private static readonly YieldInstruction CONNECTION_TEST_UNINITIALIZED_POLL_YIELD = new WaitForSeconds( 1.0f );
	private static readonly YieldInstruction NTP_DATA_POLL_YIELD = new WaitForSeconds( 0.5f );
	
	//Note that s_connection_test_in_progress is used to guard against overlapping connection tests, and also
	//against overlapping attempts to query the network date.
	private static NetworkStateManager s_instance = null;
	private static Timer s_timer = null;
	private static byte[] s_ntp_data = null;
	private static DateTime s_network_date = new DateTime();
	private static string s_current_ntp_hostname = string.Empty;
	private static int s_current_ntp_hostname_index = 0;
	private static int s_current_ip_address_index = 0;
	private static int s_failures = 0;
	private static bool s_connection_test_in_progress = false;
	private static bool s_dns_query_in_progress = false;
	private static bool s_currently_connected = false;
	private static bool s_previously_connected = false;
	private static DeviceUtilities.NetworkType s_network_type = DeviceUtilities.NetworkType.Invalid;
	private static bool s_ever_queried_dns_successfully = false;
	private static object s_address_mapping_lock_object = new object();
	private static Dictionary<string, List<IPAddress>> s_hostname_to_address_mapping = new Dictionary<string, List<IPAddress>>();
	/// <summary>
	/// Key that groups this class's coroutines in CoroutineManager; the same key is used for every
	/// coroutine started here.
	/// </summary>
	private static object s_coroutine_object = new object();

	public static event Action<DateTime> on_date_set_event = null;

	private Action<bool> on_connected_event = null;
	private NetworkTypeChangedAction on_network_type_changed_event = null;

	public NetworkStateManager()
	{
		// The starting hostname must match index 0, because cycle_to_next_ntp_hostname advances
		// from s_current_ntp_hostname_index.
		s_current_ntp_hostname = NTP_SERVERS[ 0 ];
		s_instance = this;

		CoroutineManager.Instance.start_coroutine( s_coroutine_object, "continuous_check_is_connected_changed_coroutine", continuous_check_is_connected_changed_coroutine() );
		CoroutineManager.Instance.start_coroutine( s_coroutine_object, "continuous_dns_query_coroutine", continuous_dns_query_coroutine() );
		CoroutineManager.Instance.start_coroutine( s_coroutine_object, "continuous_connection_test_coroutine", continuous_connection_test_coroutine() );
		// All three loops begin here, so building the singleton is what starts DNS lookups and
		// connection tests.
		SessionManager.OnApplicationResumeEvent += application_resume_event_listener;
	}

	public static bool? DebugConnectedState
	{
		get;
		set;
	}

	/// <summary>
	/// DebugConnectedState, while set, overrides the state; an assignment sets the state until the
	/// next socket result changes it.
	/// </summary>
	public static bool isConnected
	{
		get
		{
			return DebugConnectedState ?? s_currently_connected;
		}
		set 
		{
			s_currently_connected = value;
		}
	}

	/// <summary>
	/// Event that gets fired on network connection state change.
	/// </summary>
	public static event Action<bool> OnConnectedEvent
	{
		// Adding a handler creates the singleton through Instance; removing one does not, so
		// unsubscribing before first use does no harm.
		add
		{
			Instance.on_connected_event += value;
		}
		remove
		{
			if ( s_instance != null )
			{
				s_instance.on_connected_event -= value;
			}
		}
	}

	public static DeviceUtilities.NetworkType NetworkType
	{
		get
		{
			return s_network_type;
		}
	}

	public static event NetworkTypeChangedAction OnNetworkTypeChangedEvent
	{
		add
		{
			Instance.on_network_type_changed_event += value;
		}
		remove
		{
			if ( s_instance != null )
			{
				s_instance.on_network_type_changed_event -= value;
			}
		}
	}

	[System.Diagnostics.Conditional( "DEBUG" )]
	[System.Diagnostics.Conditional( "UNITY_EDITOR" )]
	public static void debug_disconnect()
	{
		s_currently_connected = false;
		stop();
	}
	
	private void check_is_connected_changed()
	{
		// Fires only on a change, and s_previously_connected is updated even with no listener, so
		// a listener added later does not get a stale transition.
		if ( on_connected_event != null
			&& s_previously_connected != s_currently_connected
		)
		{
			on_connected_event( s_currently_connected );
		}
		
		s_previously_connected = s_currently_connected;
	}

	private IEnumerator continuous_check_is_connected_changed_coroutine()
	{
		while ( true )
		{
			yield return CHECK_IS_CONNECTED_CHANGED_POLL_YIELD;

			check_is_connected_changed();
		}
	}

	private void check_network_type_changed()
	{
		// While disconnected the type is forced to Invalid, so losing the connection reports a
		// change to Invalid.
		DeviceUtilities.NetworkType current_network_type = DeviceUtilities.NetworkType.Invalid;

		if ( s_currently_connected )
		{
			current_network_type = DeviceUtilities.get_current_network_type();
		}

		if ( s_network_type != current_network_type )
		{
			if ( on_network_type_changed_event != null )
			{
				on_network_type_changed_event( s_network_type, current_network_type );
			}

			s_network_type = current_network_type;
		}
	}

	//Coroutine whose sole purpose is to periodically query the list of NTP server IP addresses (since this can change over time).
	private IEnumerator continuous_dns_query_coroutine()
	{
		int hostname_index = 0;

		while ( true )
		{
			// s_dns_query_in_progress is cleared by the DNS callback on every path, so at most one
			// lookup is outstanding and a slow lookup just delays the next hostname.
			if ( !s_dns_query_in_progress )
			{
				s_dns_query_in_progress = true;
				query_dns_for_ip_addresses( NTP_SERVERS[hostname_index] );

				// Advances even if this lookup later fails, so each pass resolves the next
				// hostname, wrapping from 4 back to 0.
				hostname_index = wrap( hostname_index + 1, 0, NTP_SERVERS.Length - 1 );
			}
			
			if ( s_ever_queried_dns_successfully )
			{
				yield return DNS_QUERY_POLL_YIELD;
			}
			else
			{
				yield return DNS_QUERY_UNINITIALIZED_POLL_YIELD;
			}
		}
	}

	//Coroutine whose sole purpose is to continuously check for network connectivity.
	private IEnumerator continuous_connection_test_coroutine()
	{
		while ( true )
		{
			// Tests are skipped until at least one hostname has addresses; connect_async would
			// otherwise find an empty mapping and just rotate hostnames.
			if ( !s_ever_queried_dns_successfully )
			{
				yield return CONNECTION_TEST_UNINITIALIZED_POLL_YIELD;
				continue;
			}

			if ( !s_connection_test_in_progress )
			{
				// The failure count restarts for each test, so retry() gets one attempt per
				// address of the current hostname.
				s_failures = 0;
				s_connection_test_in_progress = true;
				connect_async( /* is_connect_test = */ true );
			}

			yield return CONNECTION_TEST_POLL_YIELD;

			// Runs after the wait so the result of the test started above has had up to 10 seconds
			// to arrive.
			check_is_connected_changed();
			check_network_type_changed();
		}
	}

	private void application_resume_event_listener( bool should_start_new_session )
	{
		check_is_connected_changed();
	}

	//Forcibly kills the currently running query for network time. Should be used to gracefully shut down the app.
	public static void stop()
	{
		dispose_timer();
		s_connection_test_in_progress = false;
	}

	/// <summary>
	/// Runs an asynchronous query to retrieve the current network date. When we're done, fires
	/// on_date_set_event with the current network date.
	/// </summary>
	public static void query_network_date()
	{
		Debug.Log( "NetworkStateManager: Querying date from NTP server..." );

		// s_connection_test_in_progress also covers date queries, so a running connection test
		// blocks a date query and the other way round.
		if ( !isConnected
			|| s_connection_test_in_progress
		)
		{
			Debug.Log( string.Format( "NetworkStateManager: {0} ", ( isConnected ? "Request already in progress!" : "Cannot contact server without network access." ) ) );

			//If there's already a request in progress or we have no network access, we might still have a date from last time we contacted the server. If so, fire it off,
			//as the most likely reason we've come in here is due to suspend/resume, so it's prudent to just reassert whatever the last server time was in case something else
			//has changed it in the meantime
			if ( s_network_date != new DateTime() )
			{
				Debug.Log( string.Format( "NetworkStateManager: Returning last received date of: {0} {1} ", s_network_date.ToLongDateString(), s_network_date.ToLongTimeString() ) );
				if ( on_date_set_event != null )
				{
					on_date_set_event( s_network_date );
				}
			}

			return;
		}

		//Ok, we have a network connection and there's no other attempt pending. Make sure we reset internal state.
		s_ntp_data = null;
		s_failures = 0;
		s_connection_test_in_progress = true;

		connect_async( /* is_connect_test = */ false );
		// The coroutine polls on the main thread because the socket callbacks run on thread-pool
		// threads; on_date_set_event is therefore raised from the main thread.
		CoroutineManager.Instance.start_coroutine( s_coroutine_object, "poll_data_coroutine", poll_data_coroutine() );
	}
	
	private static void query_dns_for_ip_addresses( string hostname )
	{
		lock ( s_address_mapping_lock_object )
		{
			// The entry is created before the async lookup so that on_dns_query_complete can treat
			// a missing key as an error.
			if ( !s_hostname_to_address_mapping.ContainsKey( hostname ) )
			{
				s_hostname_to_address_mapping[hostname] = new List<IPAddress>();
			}
		}
		
		try
		{
			// If BeginGetHostAddresses throws, no callback runs and s_dns_query_in_progress stays
			// true, which stops later lookups.
			Dns.BeginGetHostAddresses( hostname, on_dns_query_complete, hostname );
		}
		catch( Exception e )
		{
			Debug.Log( "NetworkStateManager: query_dns_for_ip_addresses: Exception encountered: " + e );
		}
	}

	private static void on_dns_query_complete( IAsyncResult async_result )
	{
		string hostname = async_result.AsyncState as string;

		try
		{
			lock ( s_address_mapping_lock_object )
			{
				List <IPAddress> address_list;
				if ( !s_hostname_to_address_mapping.TryGetValue( hostname, out address_list ) )
				{
					Debug.LogError( string.Format( "NetworkStateManager: on_dns_query_complete: Dictionary doesn't contain an entry for '{0}', this shouldn't be possible!", hostname ) );
					s_dns_query_in_progress = false; 
					return;
				}

				IPAddress[] addresses = Dns.EndGetHostAddresses( async_result );
				// An empty answer keeps the previous address list for this hostname instead of
				// wiping it.
				if ( addresses.Length == 0 )
				{
					Debug.Log( string.Format( "NetworkStateManager: on_dns_query_complete: Hostname: {0}, 0 IP addresses returned", hostname ) );
					s_dns_query_in_progress = false;
					return;
				}

				address_list.Clear();
				address_list.AddRange( addresses );

				//Note that we actually take a hostname like 2.pool.ntp.org which has a mixture of both IPv6 and IPv4 addresses, and we *sort them* by IPv6 first if they exist. If we came up
				//in IPv6 mode, we'll therefore encounter the IPv6 IP address first, and the resulting NTP call will work fine on IPv6-only networks.
				//Additionally, we should be able to handle NAT64/DNS64 networks - encountered on some IPv6 only WiFi networks in testing.
				address_list.Sort( delegate( IPAddress x, IPAddress y )
				                   {
					                   if ( x.AddressFamily == y.AddressFamily )
					                   {
						                   return 0;
					                   }

					                   if ( x.AddressFamily == AddressFamily.InterNetworkV6 )
					                   {
						                   return -1;
					                   }

					                   return 1;
				                   }
				);
			}
			
			s_ever_queried_dns_successfully = true;
		}
		catch( Exception e )
		{
			Debug.Log( "NetworkStateManager: on_dns_query_complete: Exception encountered: " + e );
		}
		finally
		{
			s_dns_query_in_progress = false;
		}
	}

	private static void connect_async( bool is_connect_test = false )
	{
		IPAddress current_address = null;

		//Determine which host we'll be querying
		lock ( s_address_mapping_lock_object )
		{
			List <IPAddress> address_list;
			// A hostname with no entry or no addresses is skipped; the flag is cleared so the next
			// poll can try again with the next hostname.
			if ( !s_hostname_to_address_mapping.TryGetValue( s_current_ntp_hostname, out address_list ) )
			{
				cycle_to_next_ntp_hostname();
				s_connection_test_in_progress = false;
				return;
			}
			
			if ( address_list == null ||
				address_list.Count == 0 ||
				!address_list.is_index_valid( s_current_ip_address_index )
			)
			{
				cycle_to_next_ntp_hostname();
				s_connection_test_in_progress = false;
				return;
			}
			
			current_address = address_list[s_current_ip_address_index];
		}
		
		try
		{
			NetworkObject network_object = new NetworkObject();
			network_object.IsConnectTest = is_connect_test;
			network_object.Data = new byte[NTP_MESSAGE_SIZE];
			
			if ( current_address.AddressFamily != AddressFamily.InterNetworkV6
				&& current_address.AddressFamily != AddressFamily.InterNetwork
			)
			{
				Debug.LogError( string.Format( "NetworkStateManager: IP address is neither IPv6 nor IPv4 - this shouldn't be possible! Hostname {0}, Address: {1}, AddressFamily: {2}", s_current_ntp_hostname, current_address, current_address.AddressFamily ) );
				on_failure();
				retry();
				return;
			}
			
			network_object.Socket = new Socket( current_address.AddressFamily, SocketType.Dgram, ProtocolType.Udp );
			network_object.Socket.SendBufferSize = SOCKET_BUFFER_SIZE;
			network_object.Socket.BeginConnect( current_address, UDP_PORT_NUMBER, on_connect_complete, network_object );
		}
		catch ( Exception e )
		{
			on_socket_exception( e );
		}
	}

	private static void on_connect_complete( IAsyncResult async_result )
	{
		try
		{
			NetworkObject network_object = async_result.AsyncState as NetworkObject;
			// Set before EndConnect; on a UDP socket connecting only fixes the peer address, so
			// Connected can be true with no server reachable.
			network_object.Socket.ReceiveBufferSize = SOCKET_BUFFER_SIZE;
			network_object.Socket.EndConnect( async_result );
			s_currently_connected = network_object.Socket.Connected;
			
			// A connection test only needs the local connect to succeed; no packet is sent.
			if ( network_object.IsConnectTest )
			{
				close_socket( network_object );
				stop();
				return;
			}

			//NTP network request specification https://en.wikipedia.org/wiki/Network_Time_Protocol#NTP_server_request_packet

			byte[] data = new byte[NTP_MESSAGE_SIZE];
			// 27 is 0x1B: leap indicator 0, version 3, mode 3 (client). The rest of the 48-byte
			// request stays zero.
			data[0] = 27;
			network_object.Socket.BeginSend( data, 0, NTP_MESSAGE_SIZE, SocketFlags.None, on_send_complete, network_object );
		}
		catch ( Exception e )
		{
			on_socket_exception( e );
		}
	}

	private static void on_send_complete( IAsyncResult async_result )
	{
		try
		{
			NetworkObject network_object = async_result.AsyncState as NetworkObject;

			async_result = network_object.Socket.BeginReceive( network_object.Data, 0, NTP_MESSAGE_SIZE, SocketFlags.None, on_receive_complete, network_object );
			// If the receive already completed synchronously, no timer is armed.
			if ( !async_result.IsCompleted )
			{
				dispose_timer();
				// One-shot timer: fires once after TIMEOUT and Timeout.Infinite disables repeats.
				s_timer = new Timer( on_timeout, network_object, TIMEOUT, Timeout.Infinite );
			}
		}
		catch ( Exception e )
		{
			on_socket_exception( e );
		}
	}

	private static void on_receive_complete( IAsyncResult async_result )
	{
		try
		{
			NetworkObject network_object = async_result.AsyncState as NetworkObject;
			// Flag is claimed by either receive or timeout with CompareExchange, so only one of
			// them ends the request. A partial receive gives it back for the next chunk.
			if ( Interlocked.CompareExchange( ref network_object.Flag, FLAG_RECEIVED, 0 ) != 0 )
			{
				return;
			}
			
			network_object.Received += network_object.Socket.EndReceive( async_result );
			int bytes = network_object.Received;
			// Reads until all 48 bytes are in, placing each chunk after the bytes already
			// received.
			if ( bytes < NTP_MESSAGE_SIZE )
			{
				network_object.Flag = 0;
				network_object.Socket.BeginReceive( network_object.Data, bytes, NTP_MESSAGE_SIZE - bytes, SocketFlags.None, on_receive_complete, network_object );
			}
			else
			{
				// Publishing this buffer is what releases poll_data_coroutine, so it must happen
				// only after the full 48 bytes are present.
				s_ntp_data = network_object.Data;

				network_object.Socket.Shutdown( SocketShutdown.Both );
				network_object.Socket.Close();
				stop();
			}
		}
		catch ( Exception e )
		{
			on_socket_exception( e );
		}
	}
	
	private static void on_socket_exception( Exception e )
	{
		on_failure();

		// An unreachable network ends the attempt at once and marks the device offline without
		// trying other addresses.
		if ( e is SocketException &&
			(e as SocketException).SocketErrorCode == SocketError.NetworkUnreachable //WSAENETUNREACH == Network Is Unreachable //https://msdn.microsoft.com/en-us/library/windows/desktop/ms740668(v=vs.85).aspx
		)
		{
			//If the network is unreachable, we just log the result and effectively terminate the connection test.
			Debug.Log( "NetworkStateManager: Network is unreachable" );
			s_currently_connected = false;
			stop();
		}
		else  //Any other error - we couldn't connect, for example - we retry.
		{
			Debug.Log( "NetworkStateManager: on_socket_exception: "+ e );
			retry();
		}
	}
	
	private static void retry()
	{
		int num_ips = 0;
		
		lock ( s_address_mapping_lock_object )
		{
			List <IPAddress> address_list;
			if ( s_hostname_to_address_mapping.TryGetValue( s_current_ntp_hostname, out address_list ) )
			{
				num_ips = address_list.Count;
			}
		}
		
		// Tries each resolved address once. Example with 3 addresses starting at index 0: failures
		// 1 and 2 move to indexes 1 and 2, and failure 3 moves on to the next hostname.
		if ( s_failures < num_ips )
		{
			// With num_ips 0 this never runs because s_failures is never below 0.
			s_current_ip_address_index = wrap( s_current_ip_address_index + 1, 0, num_ips - 1 );
			connect_async();
		}
		else
		{
			cycle_to_next_ntp_hostname();
			stop();
		}
	}
	
	private static void cycle_to_next_ntp_hostname()
	{
		s_current_ntp_hostname_index = wrap( s_current_ntp_hostname_index + 1, 0, NTP_SERVERS.Length - 1 ); //Start with a new hostname
		s_current_ntp_hostname = NTP_SERVERS[ s_current_ntp_hostname_index ];
		s_current_ip_address_index = 0;
		s_failures = 0;
	}

	/// <summary>
	/// Runs on a timer thread and races on_receive_complete for Flag; the loser returns without
	/// doing anything.
	/// </summary>
	private static void on_timeout( object obj )
	{
		NetworkObject network_object = obj as NetworkObject;
		if ( Interlocked.CompareExchange( ref network_object.Flag, FLAG_TIMEOUT, 0 ) != 0 )
		{
			return;
		}

		dispose_timer();
		on_failure( network_object );
		stop();
	}

	/// <summary>
	/// With no object passed, only the failure is counted.
	/// </summary>
	private static void on_failure( NetworkObject network_object = null )
	{
		s_failures++;
		close_socket( network_object );
	}
	
	private static void close_socket( NetworkObject network_object )
	{
		if ( network_object == null
			|| network_object.Socket == null
		)
		{
			return;
		}

		try
		{
			if ( network_object.Socket.Connected )
			{
				network_object.Socket.Shutdown( SocketShutdown.Both );
			}
	
			network_object.Socket.Close();
		}
		catch ( Exception e )
		{
			Debug.Log( "NetworkStateManager: close_socket: " + e );
		}
	}
	
	//If we have an existing, not-yet-fired timer, destroy it.
	private static void dispose_timer()
	{
		if ( s_timer != null )
		{
			s_timer.Dispose();
			s_timer = null;
		}
	}

	private static IEnumerator poll_data_coroutine()
	{
		// Waits with no limit: if the query fails or times out, s_ntp_data stays null and this
		// coroutine keeps polling.
		while ( s_ntp_data == null )
		{
			yield return NTP_DATA_POLL_YIELD;
		}

		parse_ntp_data();

		if ( on_date_set_event != null )
		{
			on_date_set_event( s_network_date );
		}
	}

	private static void parse_ntp_data()
	{
		//Ensure the data is not all zeros
		bool found_non_zero_data = false;
		for ( int data_index = 0; data_index < NTP_MESSAGE_SIZE; data_index++ )
		{
			if (s_ntp_data[data_index] != 0)
			{
				found_non_zero_data = true;
				break;
			}
		}

		if (found_non_zero_data == false)
		{
			Debug.Log("NetworkStateManager: s_ntp_data is empty!");
			return;
		}

		// Big-endian 32-bit seconds since 1900-01-01 UTC, per the NTP timestamp format.
		UInt64 seconds = ( (UInt64)( s_ntp_data[ SERVER_OFFSET + 0 ] ) << 24 |
			( (UInt64)( s_ntp_data[ SERVER_OFFSET + 1 ] ) << 16 ) |
			( (UInt64)( s_ntp_data[ SERVER_OFFSET + 2 ] ) << 8 ) |
			(UInt64)( s_ntp_data[ SERVER_OFFSET + 3 ] ) );

		UInt64 fraction = ( (UInt64)( s_ntp_data[ SERVER_OFFSET + 4 ] ) << 24 ) |
			( (UInt64)( s_ntp_data[ SERVER_OFFSET + 5 ] ) << 16 ) |
			( (UInt64)( s_ntp_data[ SERVER_OFFSET + 6 ] ) << 8 ) |
			(UInt64)(s_ntp_data[ SERVER_OFFSET + 7 ] );

		//The timestamp is expressed as an "unsigned 32-bit value" and the unit is seconds.
		UInt64 milliseconds = ( seconds * 1000 ) + ( ( fraction * 1000 ) / 0x100000000L );

		s_network_date = new DateTime( 1900, 1, 1, 0, 0, 0, DateTimeKind.Utc );
		s_network_date = s_network_date.AddMilliseconds( (double)milliseconds );

		// Cleared after parsing so the next query waits for fresh data.
		s_ntp_data = null;
		
		Debug.Log( "NetworkStateManager: Server date is " + s_network_date.ToLongDateString() + " " + s_network_date.ToLongTimeString() );

	}

	/// <summary>
	/// Keeps value within [min,max] inclusive, wrapping around. Example: wrap(5,0,4) is 0 and
	/// wrap(-1,0,4) is 4. Requires max &gt;= min; otherwise range is 0 or less and % divides by
	/// zero.
	/// </summary>
	private static int wrap( int value, int min, int max )
	{
		int range = ( max - min ) + 1;

		if ( value < min )
		{
			value += range * ( ( ( min - value ) / range ) + 1 );
		}

		return min + ( ( value - min ) % range );
	}
}
