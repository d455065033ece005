using System;

/// <summary>
/// Unity can't sort the stats based on NamedValues without a little help.
/// These implementations of IComparable provide the logic for sorting on the
/// inner value of the named value rather than the reference.
/// </summary>

/// <summary>
/// ComparableColor
/// </summary>
public class ComparableColor : IComparable
{
    public ComparableColor(UnityEngine.Color color)
    {
        m_color = color;
    }

    public UnityEngine.Color Color
    {
        get { return m_color; }
        set { m_color = value; }
    }

    #region IComparable Members

    /// <summary>
    /// Orders by the red channel only, so colors with equal red compare as equal. Null sorts first.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }

        ComparableColor compareColor = obj as ComparableColor;
        if (compareColor != null)
        {
            return Color.r.CompareTo(compareColor.Color.r);
        }

        throw new ArgumentException("Object is not a ComparableColor");
    }

    #endregion
    UnityEngine.Color m_color;
}

/// <summary>
/// ComparableGameObject
/// </summary>
public class ComparableGameObject : IComparable
{
    public ComparableGameObject(UnityEngine.GameObject game_object)
    {
        m_game_object = game_object;
    }

    public UnityEngine.GameObject GameObject
    {
        get { return m_game_object; }
        set { m_game_object = value; }
    }

    #region IComparable Members
    /// <summary>
    /// Orders by GameObject name with culture-sensitive comparison. Null sorts first.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }

        ComparableGameObject other = obj as ComparableGameObject;
        if (other != null)
        {
            return m_game_object.name.CompareTo(other.m_game_object.name);
        }

        throw new ArgumentException("Object is not a ComparableGameObject");
    }
    #endregion
    UnityEngine.GameObject m_game_object;
}
