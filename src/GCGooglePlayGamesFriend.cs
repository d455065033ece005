/*
 * Holds one Play Games user's id, names and picture, filled from an IUserProfile. Setting Picture
 * raises on_picture_updated_event. PictureLoaded reports whether the picture differs from the
 * manager's shared default image, which stands in when the profile has none.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GCGooglePlayGamesFriend
{
    public const string DEFAULT_USER_NAME = "Unknown User";

    public event Action<Texture2D> on_picture_updated_event;

    public string Id { get; protected set; }
    public string UserName { get; protected set; }
    public string DisplayName { get; protected set; }
    public bool HasDefaultPicture { get; protected set; }

    private Texture2D m_picture;
    public Texture2D Picture
    {
        get
        {
            return m_picture;
        }

        set
        {
            m_picture = value;

            if (on_picture_updated_event != null)
            {
                on_picture_updated_event(m_picture);
            }
        }
    }

    public bool PictureLoaded
    {
        // Google Play Games provides a white picture by default instead of null, so we need to do a special compare to check for
        // the filler image
        get
        {
            // A reference comparison against the manager's default image. PictureLoaded is
            // therefore false both after load_user fell back to that image and when the manager's
            // image itself is null and no picture was set.
            return m_picture != GCGooglePlayGamesManager.Instance.DefaultUserImage;
        }
    }

    public GCGooglePlayGamesFriend(IUserProfile user, string display_name = "")
    {
        load_user(user, display_name);
    }

    public void load_user(IUserProfile user, string display_name = "")
    {
        if (user == null)
        {
            // A null profile leaves every field as it was. When this happens in the constructor,
            // the object keeps its default nulls.
            return;
        }

        Id = user.id;

        if (!string.IsNullOrEmpty(user.userName))
        {
            UserName = user.userName;
        }
        else
        {
            UserName = DEFAULT_USER_NAME;
        }

        // A null display name becomes an empty string, so DisplayName is never null after a load
        // with a profile.
        DisplayName = display_name ?? string.Empty;

        if (user.image != null)
        {
            // Assigned through the property, so picture listeners are notified of the new image.
            Picture = user.image;
        }
        else
        {
            // Written to the field directly, so on_picture_updated_event does not fire for the
            // default image.
            m_picture = GCGooglePlayGamesManager.Instance.DefaultUserImage;
        }
    }

    public override string ToString()
    {
        return String.Format("[GCGooglePlayGamesFriend: Id={0}, UserName={1}, HasDefaultPicture={2}]", Id, UserName,
            HasDefaultPicture);
    }
}
