/// <summary>
/// The sources a player id can come from (UserIDs.get_user_id).
/// </summary>
public enum UserIDType
{
    INVALID,
    GCID,
    GooglePlayGames,
    GameCenter,
    AdvertiserID,
    UserGUID,
    VendorID,
    DeviceID
}
