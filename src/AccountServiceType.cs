/// <summary>
/// The sign-in services an account can be linked to. The names are sent to the server and are part of
/// the PlayerPrefs keys of the linked ids, so they must not change.
/// </summary>
public enum AccountServiceType
{
    Invalid,
    Facebook,
    GameCenter,
    GooglePlayGames
}
