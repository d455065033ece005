/*
 * Numbers Android's dangerous permissions as ints, with -1 for a permission outside this list.
 */
namespace CyleBex.NativeUtilities
{
    /// <summary> Android's dangerous permissions, the ones AndroidPermissions maps to their names. </summary>
    public enum AndroidDangerousPermissions : int
    {
        /// <summary>
        /// The members after this count up from 0: READ_CALENDAR is 0, CAMERA 2 and
        /// WRITE_EXTERNAL_STORAGE 23, so inserting a member renumbers every member after it.
        /// </summary>
        UNKNOWN_PERMISSION = -1,
        READ_CALENDAR,
        WRITE_CALENDAR,
        CAMERA,
        READ_CONTACTS,
        WRITE_CONTACTS,
        GET_ACCOUNTS,
        ACCESS_FINE_LOCATION,
        ACCESS_COARSE_LOCATION,
        RECORD_AUDIO,
        READ_PHONE_STATE,
        CALL_PHONE,
        READ_CALL_LOG,
        WRITE_CALL_LOG,
        ADD_VOICEMAIL,
        USE_SIP,
        PROCESS_OUTGOING_CALLS,
        BODY_SENSORS,
        SEND_SMS,
        RECEIVE_SMS,
        READ_SMS,
        RECEIVE_WAP_PUSH,
        RECEIVE_MMS,
        READ_EXTERNAL_STORAGE,
        WRITE_EXTERNAL_STORAGE
    }
}
