using System;
using System.Collections.Generic;
using System.Linq;

namespace CyleBex.Sweepstakes
{
  public struct SweepstakesResultInfo
  {
    public bool IsValidObject { get { return !string.IsNullOrEmpty(SweepstakeGUID); } }         // Result           checked before setting the active sweepstake with new results
    /// <summary>
    /// A user counts as a winner when UserReward has at least one reward; a default tier has none.
    /// </summary>
    public bool IsWinner { get { return UserReward.IsValidObject; } }                           // Result           check to see if the user is in the rewards for a sweepstake

    public string SweepstakeGUID;           // Result           the guid of the sweepstake this result belongs to
    public string Type;                     // Result           type string of the completed sweepstake
    public string Name;                     // Result           user facing name of the sweepstake
    public string Description;              // Results          a string of the results of the sweepstake? 
    public int UserEntryCount;              // Result           what was the number of entries the user had when the sweepstake completed
    public DateTime EndDate;                // Results          what was the end date accessed by the server when the drawing happened
    public DateTime ExpireDate;             // Results          when will the results expire for the claiming of the rewards
    public List<RewardTierInfo> RewardTiers;// Result           the defined rewards for the completed sweepstake
    public int TotalWinners;                // Prizes           the total number of winners
    public RewardTierInfo UserReward;       // Result           the reward tier the user has won for the completed sweepstake
    
    /// <summary>
    /// TotalWinners is summed from each tier's Winners list rather than NumWinners; reward_tiers
    /// must be non-null, and so must each tier's Winners list.
    /// </summary>
    public SweepstakesResultInfo(string sweepstakes_guid, string type, string name, string description, int user_entry_count, DateTime end_date, DateTime expire_date, List<RewardTierInfo> reward_tiers, RewardTierInfo user_reward)
    {
      SweepstakeGUID = sweepstakes_guid;
      Type = type;
      Name = name;
      Description = description;
      UserEntryCount = user_entry_count;
      EndDate = end_date;
      ExpireDate = expire_date;
      RewardTiers = reward_tiers;
      UserReward = user_reward;
      TotalWinners = 0; // How many users are in the winners list of all of the tiers combined.
      for (int i = 0; i < RewardTiers.Count; i++)
      {
        TotalWinners += RewardTiers[i].Winners.Count;
      }
    }

    public override string ToString()
    {
      return string.Format(
          "SweepstakesGuid: {0} Type: {1} Name: {2} Description: {3} UserEntryCount: {4} EndDate: {5} ExpireDate: {6} Rewards:\n{7} UserRewardTier:{8}",
          SweepstakeGUID, Type, Name, Description, UserEntryCount, EndDate, ExpireDate,
          string.Join("\n", RewardTiers.Select(x => x.ToString()).ToArray()),
          UserReward.IsValidObject ? UserReward.Tier : -1);
    }
  }

  public struct RewardTierInfo
  {
    /// <summary>
    /// Validity depends on Rewards, not Tier, so a tier with no rewards reads as invalid even when
    /// it has a tier number.
    /// </summary>
    public bool IsValidObject { get { return !Rewards.is_null_or_empty(); } }

    public int Tier;                            // Rewards          tier number (which is also the order, 1 = top, 3 = 3rd etc).
    public string TierIdentifier;               // Rewards          tier identifier string these are sometimes loaded from the database as a key lookup by the server
    public List<RewardInfo> Rewards;            // Rewards          the rewards for the defined tier
    public int NumWinners;                      // Rewards          number of winners for this specific reward tier
    public List<string> Winners;                // Rewards          list of winners for this specific reward tier

    public RewardTierInfo(int tier, string tier_identifier, List<RewardInfo> rewards, int num_winners)
    {
      Tier = tier;
      TierIdentifier = tier_identifier;
      Rewards = rewards;
      Winners = new List<string>();
      NumWinners = num_winners;
    }

    public RewardTierInfo(int tier, string tier_identifier, List<RewardInfo> rewards, List<string> winners)
    {
      Tier = tier;
      TierIdentifier = tier_identifier;
      Rewards = rewards;
      Winners = winners;
      // A null winners list gives a count of 0 but is stored as null.
      NumWinners = winners.is_null_or_empty() ? 0 : winners.Count;
    }

    /// <summary>
    /// Parse order matters: a failure stops the remaining reads, so Winners survives only if every
    /// earlier key parsed; a non-string winner becomes null.
    /// </summary>
    public RewardTierInfo(System.Collections.Generic.Dictionary<string, object> data_dict)
    {
      Tier = 0;
      TierIdentifier = string.Empty;
      Rewards = new List<RewardInfo>();
      NumWinners = 0;
      Winners = new List<string>();

      try
      {
        Tier = System.Convert.ToInt32(data_dict["Tier"]);
        TierIdentifier = data_dict["TierIdentifier"] as string;
        Rewards = new List<RewardInfo>();
        List<object> rewards = data_dict["Rewards"] as List<object>;
        if (!rewards.is_null_or_empty())
        {
          foreach (object r in rewards)
          {
            Rewards.Add(new RewardInfo(r as System.Collections.Generic.Dictionary<string, object>));
          }
        }
        NumWinners = System.Convert.ToInt32(data_dict["NumWinners"]);
        Winners = (data_dict["Winners"] as List<object>).Select(x => x as string).ToList();
      }
      catch (System.Exception e)
      {
      }
    }

    public override string ToString()
    {
      return string.Format("Tier: {0} TierIdentifier: {1} NumWinners: {2} Rewards: {3}", Tier, TierIdentifier, NumWinners, string.Join(", ", Rewards.Select(x => x.ToString()).ToArray()));
    }
  }

  public struct RewardInfo
  {
    public bool IsValidObject { get { return !string.IsNullOrEmpty(RewardType); } }

    public string RewardType;                   // Rewards          the currency type (cash, coin, gold)
    public int RewardAmount;                    // Rewards          the amount to award for this reward

    public RewardInfo(string reward_type, int reward_amount)
    {
      RewardType = reward_type;
      RewardAmount = reward_amount;
    }

    /// <summary>
    /// RewardAmount is read before RewardType, so a bad amount also leaves the type empty, which
    /// marks the reward invalid.
    /// </summary>
    public RewardInfo(System.Collections.Generic.Dictionary<string, object> data_dict)
    {
      RewardType = string.Empty;
      RewardAmount = 0;

      try
      {
        RewardAmount = System.Convert.ToInt32(data_dict["RewardAmount"]);
        RewardType = data_dict["RewardType"] as string;
      }
      catch (System.Exception e)
      {
      }
    }

    public override string ToString()
    {
      return string.Format("{{ RewardType: {0} RewardAmount: {1} }}", RewardType, RewardAmount);
    }
  }

  public struct UserHistoryInfo
  {
    public List<DrawnSweepstakeInfo> Sweepstakes;
    public WinningsInfo CurrentYearWinnings;
    
    /// <summary>
    /// Valid only when there is at least one drawn sweepstake and a positive winnings year.
    /// </summary>
    public bool IsValidObject { get { return !Sweepstakes.is_null_or_empty() && CurrentYearWinnings.Year > 0; } }

    public UserHistoryInfo(List<DrawnSweepstakeInfo> sweepstakes, WinningsInfo yearly_winnings_info)
    {
      Sweepstakes = sweepstakes;
      CurrentYearWinnings = yearly_winnings_info;
    }

    public override string ToString()
    {
      return string.Format("{{ Sweepstakes: {0} CurrentYearWinnings: {1} }}", string.Join(", ", Sweepstakes.Select(x => x.ToString()).ToArray()), CurrentYearWinnings);
    }
  }

  public struct DrawnSweepstakeInfo
  {
    public bool IsValidObject { get { return !string.IsNullOrEmpty(SweepstakeGUID); } }

    public string SweepstakeGUID;              // Result           what is the Guid of the completed sweepstake
    public ClaimState CurrentState;            // Result           what is the current state of the completed sweepstake
    public DateTime DrawingDate;               // Result           when did the drawing actually occur (used for removal purposes as well)
    public DateTime ExpireDate;                // Results          when do the rewards expire for this sweepstake
    public List<RewardInfo> Awards;            // Rewards          what was the awards for this completed drawing

    public string ClaimedEmail;                // Result           hold the email that is claimed for the reward
    public string ClaimedEmailHash;            // Results          unique hash for the email claimed (maybe server side checking purposes)
    public string ClaimedFullName;             // Result           hold the full name of the user for the claim missing award.
    public string ClaimedFullNameHash;         // Result           unique hash for the fulll name claimed (maybe server side checking purposes)

    public DrawnSweepstakeInfo(string sweepstake_guid, ClaimState current_state, DateTime drawing_date, 
                               DateTime expire_date, 
                               List<RewardInfo> awards, string claimed_email, string claimed_email_hash, 
                               string claimed_full_name, string claimed_full_name_hash)
    {
      SweepstakeGUID = sweepstake_guid;
      CurrentState = current_state;
      DrawingDate = drawing_date;
      ExpireDate = expire_date;
      Awards = awards;
      ClaimedEmail = claimed_email;
      ClaimedEmailHash = claimed_email_hash;
      ClaimedFullName = claimed_full_name;
      ClaimedFullNameHash = claimed_full_name_hash;
    }

    public override string ToString()
    {
      return string.Format("{{ SweepstakeGUID: {0} CurrentState: {1} DrawingDate: {2} ExpireDate: {3} Awards: {{ {4} }} ClaimedEmail {5} ClaimedEmailHash: {6} ClaimedFullName {7} ClaimedFullNameHash: {8} }}", SweepstakeGUID , CurrentState, DrawingDate, ExpireDate, string.Join(", ", Awards.Select(x => x.ToString()).ToArray()), ClaimedEmail, ClaimedEmailHash, ClaimedFullName, ClaimedFullNameHash);
    }
  }

  public struct WinningsInfo
  {
    public int Year;
    public float CurrentWinnings;
    public string CurrencyType;
    
    public WinningsInfo(int year, float current_winnings, string currency_type)
    {
      Year = year;
      CurrentWinnings = current_winnings;
      CurrencyType = currency_type;
    }

    public override string ToString()
    {
      return string.Format("{{ Year: {0} CurrentWinnings: {1} CurrencyType: {2} }}", Year, CurrentWinnings, CurrencyType);
    }
  }
}
