// Engine stand-in: Unity's social platform API (Social.localUser, ILocalUser, IUserProfile) as Unity
// answers it on a desktop player (its local platform: authenticating succeeds with a local user), and
// the AOT callback attribute of Unity's AOT builds.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        IUserProfile[] friends { get; }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public string userName { get { return authenticated ? "LocalPlayer" : "Uninitialized"; } }
            public string id { get { return authenticated ? "1000" : "0"; } }
            public Texture2D image { get { return null; } }
            public bool authenticated { get; private set; }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        private static readonly ILocalUser s_local_user = new LocalUser();
        public static ILocalUser localUser { get { return s_local_user; } }
    }
}

namespace AOT
{
    /// <summary>Marks a static method native code calls back on AOT platforms; nothing to do here.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
