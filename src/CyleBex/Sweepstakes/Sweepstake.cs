using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
  public struct SweepstakeDetailInfo
  {
    public bool IsValidObject { get {return !string.IsNullOrEmpty(SweepstakeGUID); } } 
    public string SweepstakeGUID;                       // Details -        Guid of the sweepstake that is currently running
    public string Type;                                 // Details -        type of sweepstake (which promotion is running) GSS_Main/Startup/Coupon ect.
    public DateTime StartDate;                          // Details -        what is the start time of the sweepstakes
    public DateTime EndDate;                            // Details -        when does the sweepstakes end, most likely effects when video and purchase entries are available

    public List<AutoEntryInfo> AutoEntryInfo;           // Details -        List of AutoEntries you get when you reach a number of entires (milestones)
  }

  public struct SweepstakePromotionInfo
  {
    public bool IsValidObject { get {return !String.IsNullOrEmpty(Type); } } 
    public String Type;                                 // Promotions -     Returns the type name of the promotion
    public String Name;                                 // Promotions -     returns the user facing name
    public int MaxEntries;                              // Promotions -     what is the maximum entires a user can enter
    public int NumRewardTiers;                          // Promotions -     how many tiers of rewards are configured for this promotion type
    public int TotalWinners;                            // Promotions -     how many accumulative winners for the promotion.
    public List<RewardTierInfo> RewardTierInfo;         // Prizes -         the list of tiers and their rewards for the promotion

    /// <summary>
    /// Fields get defaults first, so a missing key or a bad conversion stops the parse there and
    /// leaves the fields not yet read at empty, zero or an empty list, with no error raised.
    /// </summary>
    public SweepstakePromotionInfo(Dictionary<string, System.Object> data_dict)
    {
      Type = string.Empty;
      Name = string.Empty;
      MaxEntries = 0;
      NumRewardTiers = 0;
      TotalWinners = 0;
      RewardTierInfo = new List<RewardTierInfo>();

      try
      {
        Type = data_dict["Type"] as string;
        Name = data_dict["Name"] as string;
        MaxEntries = Convert.ToInt32(data_dict["MaxEntries"]);
        NumRewardTiers = Convert.ToInt32(data_dict["NumRewardTiers"]);
        TotalWinners = Convert.ToInt32(data_dict["TotalWinners"]);

        // A missing or non-list "RewardTierInfo" leaves the tier list empty; each element is
        // parsed as a dictionary, and a bad element yields a tier with default values.
        List<object> tiers = data_dict["RewardTierInfo"] as List<object>;
        if (!tiers.is_null_or_empty())
        {
          foreach (object d in tiers)
          {
            RewardTierInfo.Add(new RewardTierInfo(d as Dictionary<string, System.Object>));
          }
        }
      }
      catch (Exception e)
      {
      }
    }
  }

  public struct SweepstakeUserInfo
  {
    public bool IsValidObject { get {return !string.IsNullOrEmpty(SweepstakeGUID); } } 
    public String SweepstakeGUID;                       // User/Tickets -   Returns the GUID that links the progress (auto entries) to the appropriate running sweepstake, use this to call the tracking
    public Int32 CurrentEntryCount;                     // User/Tickets -   How many entries does the user have
    public List<AutoEntryInfo> AutoEntryInfo;           // User/Milestones - a list of auto entries the user has
  }

  public struct EntryInfo
  {
    public bool IsValidObject { get {return !string.IsNullOrEmpty(SweepstakeGUID); } } 
    public string SweepstakeGUID;                       // Progress         is the guid of the sweepstake this entry is part of
    public string EntryGUID;                            // Available        returns the entry Guid
    public string EntryType;                            // Available        what type of entry was earned
    public float VideoMultiplyAmount;                   // Available        if a video was reward this is the increase value to be used (default 1.0f)
    public DateTime StartDate;                          // Available        when was the entry awarded
    public DateTime EndDate;                            // Available        when does the entry expire
    public int NumEntriesAwarded;                       // Available        how many sweepstakes entires does this entry award

    public EntryInfo(string sweepstake_guid, string entry_guid, string entry_type, float multiply_amount, DateTime start_date, DateTime end_date, int num_tickets_awarded)
    {
      SweepstakeGUID = sweepstake_guid;
      EntryGUID = entry_guid;
      EntryType = entry_type;
      VideoMultiplyAmount = multiply_amount;
      StartDate = start_date;
      EndDate = end_date;
      // Any Sweepstake built from this value treats IsValidObject as the only validity check, so
      // an empty SweepstakeGUID marks the whole struct as unusable.
      NumEntriesAwarded = num_tickets_awarded;
    }
  }

  public struct AutoEntryInfo
  {
    public bool IsValidObject { get {return !string.IsNullOrEmpty(SweepstakeGUID); } } 
    public string SweepstakeGUID;                       // Default          Returns the GUID that links the progress (auto entries) to the appropriate running sweepstake, use this to call the tracking
    public int RequiredEntryCount;                      // Default          Defines the required value to get this particular entry
    public int NumEntriesAwarded;                       // Milestones       Defines the value awarded to the user for meeting the milestone requirements. goes against the entry count display (value+)
    public int CurrentEntryProgress;                    // Milestone        current entry progress this is how many video purchase or subscription earnings the user has accumulated

    public AutoEntryInfo(string sweepstake_guid, int required_entry_count, int num_entries_awarded = int.MaxValue, int current_entry_progress = 0)
    {
      SweepstakeGUID = sweepstake_guid;
      RequiredEntryCount = required_entry_count;
      NumEntriesAwarded = num_entries_awarded;
      CurrentEntryProgress = current_entry_progress;
    }

    public override string ToString()
    {
      return string.Format("Target Sweepstake: {0} RequiredEntryCount: {1} EntryAwarded: {2} CurrentProgress: {3}", SweepstakeGUID, RequiredEntryCount, NumEntriesAwarded, CurrentEntryProgress);
    }
  }

  public struct ClaimResult
  { 
    public bool IsValidObject { get {return !string.IsNullOrEmpty(SweepstakeGUID); } } 
    public string SweepstakeGUID;                       // Result/ ClaimResult  What is the GUId of the entry that is completed
    public int EntriesAwarded;                          // Result/ ClaimResult  How many sweepstakes entires does this entry award

    public ClaimResult(string sweepstakes_guid, int award)
    {
      SweepstakeGUID = sweepstakes_guid;
      EntriesAwarded = award;
    }
  }

  public class Sweepstake
  {
    /// <summary>
    /// Built from user progress only; Type stays empty, so add_promotion_info will match only a
    /// promotion whose Type is also empty until add_sweepstake_info fills it in.
    /// </summary>
    public Sweepstake(SweepstakeUserInfo user_info)
    {
      SweepstakeGUID = user_info.SweepstakeGUID;
      CurrentEntryCount = user_info.CurrentEntryCount;
      AutoEntries = user_info.AutoEntryInfo;
      Type = string.Empty;
      Name = string.Empty;
      // DateTime.MaxValue stands for "not known yet" for both dates until detail info arrives.
      StartDate = DateTime.MaxValue;
      EndDate = DateTime.MaxValue;
      TotalWinners = 0;
      MaxEntries = 0;
      RewardTiers = new List<RewardTierInfo>();
    }

    /// <summary>
    /// Built from details; the auto entry list is taken by reference from the struct, so later
    /// merges change that same list.
    /// </summary>
    public Sweepstake(SweepstakeDetailInfo sweepstake_info)
    {
      SweepstakeGUID = sweepstake_info.SweepstakeGUID;
      Type = sweepstake_info.Type;
      StartDate = sweepstake_info.StartDate;
      EndDate = sweepstake_info.EndDate;
      AutoEntries = sweepstake_info.AutoEntryInfo;
      Name = string.Empty;
      MaxEntries = 0;
      RewardTiers = new List<RewardTierInfo>();
      TotalWinners = 0;
      CurrentEntryCount = 0;
    }

    /// <summary>
    /// Built from a promotion with no GUID, so add_user_info and add_sweepstake_info only match
    /// input whose GUID is also empty.
    /// </summary>
    public Sweepstake(SweepstakePromotionInfo promotion_info)
    {
      Name = promotion_info.Name;
      MaxEntries = promotion_info.MaxEntries;
      RewardTiers = promotion_info.RewardTierInfo;
      // Tiers are sorted in place by Tier number, which also reorders the caller's list; there is
      // no null check here, unlike add_promotion_info.
      RewardTiers.Sort((a, b) => { return a.Tier.CompareTo(b.Tier); });
      TotalWinners = promotion_info.TotalWinners;
      SweepstakeGUID = string.Empty;
      Type = string.Empty;
      StartDate = DateTime.MaxValue;
      EndDate = DateTime.MaxValue;
      AutoEntries = new List<AutoEntryInfo>();
      CurrentEntryCount = 0;
    }

    public string SweepstakeGUID { get; private set; }        // Available        is the guid of the sweepstake
    public string Type { get; private set; }                  // Available        tells you what type it is in relation to promotion set and lobby
    public string Name { get; private set; }                  // Available        user facing name
    public DateTime StartDate { get; private set; }           // Available        when does the sweepstake start
    public DateTime EndDate { get; private set; }             // Available        when does the sweepstake end
    public int CurrentEntryCount { get; set; }                // Current Entries  current sweepstake high score
    public int MaxEntries { get; private set; }               // Current Entries  maxium high score for a sweepstake defined by the promotion
    public int TotalWinners { get; private set; }             // Result           What is the total number of winners for this sweepstake
    public List<RewardTierInfo> RewardTiers { get; private set; }     // Rewards         a list of reward tier details for this sweepstake defined by the promotion
  
    public List<AutoEntryInfo> AutoEntries { get; set; }      // Milestones       the list of milestones for this sweepstake

    /// <summary>
    /// Reading this property drops expired entries first, so two reads can return different
    /// contents; the check costs only one date comparison until the earliest expiry has passed.
    /// </summary>
    public List<EntryInfo> AvailableEntries
    {
      get
      {
        if (NetworkTime.ProjectedDate > m_first_expiring_entry_date)
        {
          delete_expired_entries();
        }

        return m_available_entries;
      }
      // The cached earliest expiry must be refreshed whenever the list is replaced, or the getter
      // would prune at the wrong time.
      set
      {
        m_available_entries = value;

        update_first_entry_expiration_date();
      }
    }

    /// <summary>
    /// m_first_expiring_entry_date caches the smallest EndDate in m_available_entries, or MaxValue
    /// when the list is empty.
    /// </summary>
    List<EntryInfo> m_available_entries = new List<EntryInfo>();
    DateTime m_first_expiring_entry_date = DateTime.MaxValue;

    // User/Tickets
    public void add_user_info(SweepstakeUserInfo user_info)
    {
      // Updates from a different sweepstake are ignored.
      if (SweepstakeGUID != user_info.SweepstakeGUID) { return; }
      CurrentEntryCount = user_info.CurrentEntryCount;

      // A milestone is matched on GUID plus RequiredEntryCount; for a match only the progress is
      // copied over, and input with no match is appended.
      foreach (AutoEntryInfo au in user_info.AutoEntryInfo)
      {
        bool replace_entry = false;
        for (int i = 0; i < AutoEntries.Count; i++)
        {
          AutoEntryInfo existing_entry = AutoEntries[i];
          if (existing_entry.SweepstakeGUID == au.SweepstakeGUID && existing_entry.RequiredEntryCount == au.RequiredEntryCount)
          {
            replace_entry = true;
            existing_entry.CurrentEntryProgress = au.CurrentEntryProgress;
            AutoEntries[i] = existing_entry;
          }
        }

        if (!replace_entry)
        {
          AutoEntries.Add(au);
        }
      }
    }

    // Details/Sweepstake
    public void add_sweepstake_info(SweepstakeDetailInfo sweepstake_info)
    {
      if (SweepstakeGUID != sweepstake_info.SweepstakeGUID) { return; }
      Type = sweepstake_info.Type;
      StartDate = sweepstake_info.StartDate;
      EndDate = sweepstake_info.EndDate;

      // Same matching key as add_user_info, but for a match only the award values are copied and
      // the user's progress is kept.
      foreach (AutoEntryInfo au in sweepstake_info.AutoEntryInfo)
      {
        bool replace_entry = false;
        for (int i = 0; i < AutoEntries.Count; i++)
        {
          AutoEntryInfo existing_entry = AutoEntries[i];
          if (existing_entry.SweepstakeGUID == au.SweepstakeGUID && existing_entry.RequiredEntryCount == au.RequiredEntryCount)
          {
            replace_entry = true;
            existing_entry.RequiredEntryCount = au.RequiredEntryCount;
            existing_entry.NumEntriesAwarded = au.NumEntriesAwarded;
            AutoEntries[i] = existing_entry;
          }
        }

        if (!replace_entry)
        {
          AutoEntries.Add(au);
        }
      }
    }

    // Promotions
    public void add_promotion_info(SweepstakePromotionInfo promotion_info)
    {
      // A promotion is linked by Type, so this only applies once Type is set; tiers are sorted so
      // the lowest Tier number comes first.
      if (Type != promotion_info.Type) { return; }

      Name = promotion_info.Name;
      MaxEntries = promotion_info.MaxEntries;
      RewardTiers = promotion_info.RewardTierInfo;
      
      if (!RewardTiers.is_null_or_empty())
      {
        RewardTiers.Sort((a, b) => { return a.Tier.CompareTo(b.Tier); });
      }
      
      TotalWinners = promotion_info.TotalWinners;
    }

    public void set_available_entries(List<EntryInfo> available_entries)
    {
      AvailableEntries = available_entries;
    }

    /// <summary>
    /// The cache is only ever lowered, never raised. Example: if the cache holds 10:00 and the list
    /// now ends at 11:00 and 12:00, 10:00 stays. The getter then prunes early, finds nothing to
    /// remove and calls this again, which still does not raise it.
    /// </summary>
    void update_first_entry_expiration_date()
    {
      // This reads through the property, which may prune and call back into this method; recursion
      // stops because pruning runs only once the current time is past the cached date.
      if (AvailableEntries.is_null_or_empty())
      {
        m_first_expiring_entry_date = DateTime.MaxValue;
      }
      else
      {
        foreach (EntryInfo ei in AvailableEntries)
        {
          if (ei.EndDate < m_first_expiring_entry_date)
          {
            m_first_expiring_entry_date = ei.EndDate;
          }
        }
      }
    }

    /// <summary>
    /// An empty or null type returns the live list itself, not a copy; a given type returns a new
    /// filtered list.
    /// </summary>
    public List<EntryInfo> get_available_entries(string entry_type = "")
    {
      if (NetworkTime.ProjectedDate > m_first_expiring_entry_date)
      {
        delete_expired_entries();
      }

      if (AvailableEntries.is_null_or_empty())
      { return AvailableEntries; }

      if (string.IsNullOrEmpty(entry_type))
      {
        return AvailableEntries;
      }

      return AvailableEntries.FindAll(x => x.EntryType == entry_type).ToList();
    }

    /// <summary>
    /// With no type, the first stored entry is returned without checking its dates. With a type,
    /// the entry must also have started and not ended. When nothing is found, a default EntryInfo
    /// is returned with IsValidObject false.
    /// </summary>
    public EntryInfo get_first_available_entry_by_type(string entry_type = "")
    {      
      if (NetworkTime.ProjectedDate > m_first_expiring_entry_date)
      { 
        delete_expired_entries();
      }

      if (AvailableEntries.is_null_or_empty())
      { return new EntryInfo(); }

      EntryInfo entry;
      if (String.IsNullOrEmpty(entry_type))
      {
        entry = AvailableEntries[0];
      }
      else
      {
        entry = AvailableEntries.FirstOrDefault(x => x.EntryType == entry_type && x.StartDate <= NetworkTime.ProjectedDate && x.EndDate > NetworkTime.ProjectedDate);
      }
      return entry;
    }

    /// <summary>
    /// A multiplier counts only if it is above 1 and the multiplied award still fits in the room
    /// left under MaxEntries. Example: MaxEntries 100, count 90, award 5 with x2 gives 10 ≤ 10, so
    /// true; x3 gives 15, so false.
    /// </summary>
    public bool is_entry_claim_video_multiplier_available(string entry_type = "")
    {
      if (AvailableEntries.is_null_or_empty()) { return false; }
      EntryInfo entry = get_first_available_entry_by_type(entry_type);
      if (!entry.IsValidObject) { return false; }
      if (entry.VideoMultiplyAmount <= 1.0f) { return false; }
      if ((MaxEntries - CurrentEntryCount) >= (entry.NumEntriesAwarded * entry.VideoMultiplyAmount))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the entries that were removed. Nothing is removed before the login date is set,
    /// since the projected time cannot be used until then. An entry counts as expired once EndDate
    /// is at or before the current time.
    /// </summary>
    public List<EntryInfo> delete_expired_entries()
    {
      List<EntryInfo> ret = new List<EntryInfo>();
      if (m_available_entries.is_null_or_empty()) { return ret; }
      if (!NetworkTime.IsLoginDateSet) { return ret; }

      DateTime current_time = NetworkTime.ProjectedDate;
      ret = m_available_entries.Where(x => x.EndDate <= current_time).ToList();
      if (ret.is_null_or_empty()) { return ret; }

      foreach (EntryInfo entry in ret)
      {
        // Remove uses struct value equality and removes the first equal element per call, so
        // duplicate entries are each removed once by their own match.
        m_available_entries.Remove(entry);
      }
      update_first_entry_expiration_date();
      return ret;
    }

    public override string ToString()
    {
      return string.Format(
          "GUID: {0}\n" +
          "Type: {1}\n" +
          "Name: {2}\n" +
          "StartDate: {3}\n" +
          "EndDate: {4}\n" +
          "MaxEntries: {5}\n" +
          "RewardTiers:\n" +
          "\t{6}\n" +
          "AutoEntries:\n" +
          "\t{7}",
          SweepstakeGUID,
          Type,
          Name,
          StartDate,
          EndDate,
          MaxEntries,
          RewardTiers.is_null_or_empty() ? "No Rewards" : string.Join("\n\t", RewardTiers.Select(x => x.ToString()).ToArray()),
          string.Join("\n\t", AutoEntries.Select(x => x.ToString()).ToArray()));
    }
  }
}
