/*
 * Holds a named, serializable identifier whose value is either one string or a list of strings,
 * chosen by a type tag. The typed accessors return null unless the tag matches, so a value stored
 * under the other type stays hidden. change_type_and_clear_data switches the tag and resets both
 * values together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AppID
{
    /// <summary>
    /// Maps display names, in capitalized and lower-case spellings, to a type tag. The default
    /// dictionary comparer is case-sensitive, so another spelling such as "STRING" is not found.
    /// </summary>
    public static readonly Dictionary<string, DataTypes> NAME_TO_DATATYPE = new Dictionary<string, DataTypes>() { { "String", DataTypes.StringType },
                                                                                                                  { "string", DataTypes.StringType },
                                                                                                                  { "String List", DataTypes.StringListType },
                                                                                                                  { "string list", DataTypes.StringListType }};

    public enum DataTypes
    {
        StringType,
        StringListType,
        MaxTypes
    }

    public AppID(DataTypes type, string name)
    {
        m_type = type;
        m_name = name;
    }

    public string Name 
    {
        get { return m_name; }
        set { m_name = value; }
    }

    public DataTypes Type
    {
        get { return m_type; }
    }

    public string StringID
    {
        // Returns null rather than the stored text when the tag is StringListType or MaxTypes,
        // even if m_id_string holds a value.
        get { return Type != DataTypes.StringType ? null : m_id_string; }
        set { m_id_string = value; }
    }

    public List<string> StringListID
    {
        get { return Type != DataTypes.StringListType ? null : m_id_string_list; }
        set { m_id_string_list = value; }
    }

    public void change_type_and_clear_data(DataTypes new_type)
    {
        m_type = new_type;
        clear_all_data();
    }

    private void clear_all_data()
    {
        // The setters write regardless of the tag, so afterwards the string slot is empty and the
        // list slot is null whichever type is current.
        StringID = string.Empty;
        StringListID = null;
    }

    [SerializeField] private string m_name = string.Empty;
    /// <summary>
    /// Defaults to MaxTypes, so an instance deserialized without a stored type returns null from
    /// both typed accessors.
    /// </summary>
    [SerializeField] private DataTypes m_type = DataTypes.MaxTypes;
    [SerializeField] private string m_id_string = string.Empty;
    [SerializeField] private List<string> m_id_string_list;
}
