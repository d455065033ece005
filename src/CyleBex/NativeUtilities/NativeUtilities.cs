/*
 * Maps Android dangerous-permission enum values to the platform's permission strings, and supplies
 * C# objects that the Java side of a native plugin can call back into. AndroidPermissions turns an
 * integer code into the enum and the enum into its string. The callback classes share a base that
 * binds to one Java interface through AndroidJavaProxy, so Java calls reach the invoke methods by
 * name and are passed on to the stored delegate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace CyleBex.NativeUtilities {

public class AndroidPermissions
{
    /// <summary>
    /// The field is readonly, but the dictionary itself stays mutable, so entries can still be
    /// added or changed at runtime. UNKNOWN_PERMISSION has no entry, which is what makes the string
    /// lookup below fall back.
    /// </summary>
    public static readonly Dictionary<AndroidDangerousPermissions, String> DANGEROUS_PERMISSIONS = new Dictionary<AndroidDangerousPermissions, String>() {
        { AndroidDangerousPermissions.READ_CALENDAR, "android.permission.READ_CALENDAR" },
        { AndroidDangerousPermissions.WRITE_CALENDAR, "android.permission.WRITE_CALENDAR" },

        { AndroidDangerousPermissions.CAMERA, "android.permission.CAMERA" },

        { AndroidDangerousPermissions.READ_CONTACTS, "android.permission.READ_CONTACTS" },
        { AndroidDangerousPermissions.WRITE_CONTACTS, "android.permission.WRITE_CONTACTS" },
        { AndroidDangerousPermissions.GET_ACCOUNTS, "android.permission.GET_ACCOUNTS" },

        { AndroidDangerousPermissions.ACCESS_FINE_LOCATION, "android.permission.ACCESS_FINE_LOCATION" },
        { AndroidDangerousPermissions.ACCESS_COARSE_LOCATION, "android.permission.ACCESS_COARSE_LOCATION" },

        { AndroidDangerousPermissions.RECORD_AUDIO, "android.permission.RECORD_AUDIO" },

        { AndroidDangerousPermissions.READ_PHONE_STATE, "android.permission.READ_PHONE_STATE" },
        { AndroidDangerousPermissions.CALL_PHONE, "android.permission.CALL_PHONE" },
        { AndroidDangerousPermissions.READ_CALL_LOG, "android.permission.READ_CALL_LOG" },
        { AndroidDangerousPermissions.WRITE_CALL_LOG, "android.permission.WRITE_CALL_LOG" },
        { AndroidDangerousPermissions.ADD_VOICEMAIL, "android.permission.ADD_VOICEMAIL" },
        { AndroidDangerousPermissions.USE_SIP, "android.permission.USE_SIP" },
        { AndroidDangerousPermissions.PROCESS_OUTGOING_CALLS, "android.permission.PROCESS_OUTGOING_CALLS" },

        { AndroidDangerousPermissions.BODY_SENSORS, "android.permission.BODY_SENSORS" },

        { AndroidDangerousPermissions.SEND_SMS, "android.permission.SEND_SMS" },
        { AndroidDangerousPermissions.RECEIVE_SMS, "android.permission.RECEIVE_SMS" },
        { AndroidDangerousPermissions.READ_SMS, "android.permission.READ_SMS" },
        { AndroidDangerousPermissions.RECEIVE_WAP_PUSH, "android.permission.RECEIVE_WAP_PUSH" },
        { AndroidDangerousPermissions.RECEIVE_MMS, "android.permission.RECEIVE_MMS" },

        { AndroidDangerousPermissions.READ_EXTERNAL_STORAGE, "android.permission.READ_EXTERNAL_STORAGE" },
        { AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE, "android.permission.WRITE_EXTERNAL_STORAGE" }
    };

    public static AndroidDangerousPermissions get_permission(int permission_code)
    {
        // Any integer that matches no declared member becomes UNKNOWN_PERMISSION instead of being
        // cast to an undefined enum value.
        if (!Enum.IsDefined(typeof(AndroidDangerousPermissions), permission_code))
            return AndroidDangerousPermissions.UNKNOWN_PERMISSION;

        return (AndroidDangerousPermissions)permission_code;
    }

    public static String get_permission(AndroidDangerousPermissions permission)
    {
        String result;
        // A missing key yields the enum member's name rather than an android.permission string, so
        // passing UNKNOWN_PERMISSION gives back that name.
        if (!DANGEROUS_PERMISSIONS.TryGetValue(permission, out result))
            return AndroidDangerousPermissions.UNKNOWN_PERMISSION.ToString();

        return result;
    }
}

public class AndroidPluginCallback : AndroidJavaProxy
{
    /// <summary>
    /// The base constructor names the Java interface this proxy implements; derived classes supply
    /// the methods that Java calls on it.
    /// </summary>
    protected AndroidPluginCallback() : base("com.dalratec.nativeutilities.IAndroidPluginCallback") {

    }
}

public class AndroidActionCallback : AndroidPluginCallback
{
    /// <summary>
    /// May be null; invoke then does nothing.
    /// </summary>
    private Action m_callback;

    public AndroidActionCallback(Action callback) {
        m_callback = callback;
    }

    /// <summary>
    /// Called from Java through the proxy, so its name and parameters must match the interface
    /// method it stands for.
    /// </summary>
    public void invoke() {
        if (m_callback != null) {
            m_callback.Invoke();
        }
    }
}

public class AndroidActionStringCallback : AndroidPluginCallback
{
    private Action<String> m_callback;

    public AndroidActionStringCallback(Action<String> callback) {
        m_callback = callback;
    }

    /// <summary>
    /// Forwards the string Java supplies, which may be null, to the stored delegate.
    /// </summary>
    public void invoke(String val) {
        if (m_callback != null)
        {
            m_callback.Invoke(val);
        }
    }
}

}
