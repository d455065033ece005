// Stands for the Leanplum SDK for Unity (namespace LeanplumSDK): A/B variables and event tracking. No
// dashboard is reached: variables keep their code defaults, Start raises the started/variables-changed
// events to the handlers added before it, ForceContentUpdate raises variables-changed again, and Track
// records each event in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace LeanplumSDK
{
    public abstract class LeanplumSDKObject { }
    public class LeanplumAndroid : LeanplumSDKObject { }
    public static class LeanplumFactory { public static LeanplumSDKObject SDK { get; set; } }

    public interface ISocketUtils { }
    public class SocketUtils : ISocketUtils { }
    public static class SocketUtilsFactory { public static ISocketUtils Utils { get; set; } }

    public interface ISocket { }
    public class SocketWrapper : ISocket
    {
        public SocketWrapper(Socket socket) { WrappedSocket = socket; }
        public Socket WrappedSocket { get; private set; }
    }

    public interface ISocketAsyncEventArgs
    {
        event EventHandler<EventArgs> Completed;
        object UserToken { get; set; }
        bool IsSuccess();
        ISocket AcceptSocket { get; set; }
    }

    public interface ITcpClient
    {
        EndPoint GetLocalEndpoint();
        EndPoint GetRemoteEndpoint();
        Stream GetStream();
        void Close();
    }

    public abstract class Var
    {
        private static readonly Dictionary<string, Var> s_variables = new Dictionary<string, Var>();

        /// <summary>A name defined again gives the variable defined first.</summary>
        public static Var<U> Define<U>(string name, U default_value)
        {
            Var variable;
            if (!s_variables.TryGetValue(name, out variable)) { s_variables[name] = variable = new Var<U>(default_value); }
            return (Var<U>)variable;
        }
    }

    public class Var<T> : Var
    {
        internal Var(T default_value) { Value = default_value; }
        public T Value { get; private set; }
        public event Action ValueChanged;
    }

    public static class Leanplum
    {
        /// <summary>Stand-in only: each tracked event (name, value, parameters).</summary>
        public static readonly List<Tuple<string, double, Dictionary<string, object>>> TrackedEvents = new List<Tuple<string, double, Dictionary<string, object>>>();
        public static Dictionary<string, object> UserAttributes { get; private set; } = new Dictionary<string, object>();

        public static event Action<bool> Started;
        public static event Action VariablesChanged;
        public static event Action VariablesChangedAndNoDownloadsPending;

        public static void SetAppVersion(string version) { }
        public static void SetDeviceId(string device_id) { }
        public static void SetGcmSenderId(string sender_id) { }
        public static void SetAppIdForDevelopmentMode(string app_id, string key) { }
        public static void SetAppIdForProductionMode(string app_id, string key) { }
        public static void SetNetworkTimeout(int start_seconds, int download_seconds) { }

        public static void Start(IDictionary<string, object> attributes) { Start(null, attributes); }
        public static void Start(string user_id, IDictionary<string, object> attributes)
        {
            SetUserAttributes(attributes);
            Started?.Invoke(true);
            VariablesChanged?.Invoke();
            VariablesChangedAndNoDownloadsPending?.Invoke();
        }

        public static void SetUserId(string user_id) { }
        public static void SetUserAttributes(IDictionary<string, object> attributes)
        {
            foreach (var pair in attributes ?? new Dictionary<string, object>()) { UserAttributes[pair.Key] = pair.Value; }
        }
        public static void ForceContentUpdate() { VariablesChanged?.Invoke(); }

        public static void AdvanceTo(string state) { }
        public static void AdvanceTo(string state, IDictionary<string, object> parameters) { }
        public static void AdvanceTo(string state, string info) { }
        public static void AdvanceTo(string state, string info, IDictionary<string, object> parameters) { }
        public static void PauseState() { }
        public static void ResumeState() { }

        public static void Track(string event_name, double value, IDictionary<string, object> parameters)
        {
            TrackedEvents.Add(Tuple.Create(event_name, value, parameters == null ? null : new Dictionary<string, object>(parameters)));
        }
    }
}
