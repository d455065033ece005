/*
 * Holds the key names, key formats and default values for A/B-tested settings, plus static
 * accessors that read those settings as typed values. The typed getters all resolve a name through
 * find, which passes it to ABVariableBase.find. Each getter then casts the result with `as` and
 * returns a caller-supplied fallback when the cast yields null. The computed properties read their
 * variables' Value on every access, so they always reflect the current settings. initialize only
 * sets a shared static flag and returns early on any later call.
 */
using System;
using UnityEngine;

public partial class ABVariables 
{
	/*
	==================================================================================
		Defaults 
	==================================================================================
	*/
	public const string INTERSTITIAL_VARIABLE_STRING_FORMAT                       = "InterstitialValues.{0}.{1}";
	public const string INCENTIVIZED_VARIABLE_STRING_FORMAT                       = "IncentivizedValues.{0}.{1}";
	
	public const string COOLDOWN_KEY                                              = "Cooldown";
	public const string NEW_USER_COOLDOWN_KEY                                     = "NewUserCooldown";
	public const string UPDATING_USER_COOLDOWN_KEY                                = "UpdatingUserCooldown";
	public const string NEW_USER_COOLDOWN_COINS_KEY                               = "NewUserCooldownCoins";
	public const string UPDATING_USER_COOLDOWN_COINS_KEY                          = "UpdatingUserCooldownCoins";
	public const string INTERNAL_WATERALL_KEY                                     = "InternalWaterfall";
    public const string IDLE_TIME_KEY                                             = "IdleDisplayTime";

	public const string GLOBAL_COOLDOWN_ENABLED                                   = "GlobalCoolDownEnabled";
	public const string GLOBAL_FREQUENCY_CAP_ENABLED                              = "GlobalFrequencyCapEnabled";
	public const string PLACEMENT_ENABLED                                         = "Enabled";
	public const string FREQUENCY_CAP                                             = "FrequencyCap";
	public const string FREQUENCY_CAP_RESET_TIME                                  = "FrequencyCapResetTime";

	/// <summary>
	/// These private keys are the only ids that get_slot_spin_cost matches to a tier; any other id
	/// is priced as tier 1.
	/// </summary>
	private const string SLOT_SPINS_TIER_1_KEY                                    = "SlotSpinsTier1";
	private const string SLOT_SPINS_TIER_2_KEY                                    = "SlotSpinsTier2";
	private const string SLOT_SPINS_TIER_3_KEY                                    = "SlotSpinsTier3";
	public const string PRIZE_CLAW_TWO_KEY                                        = "PrizeClawTwo";
    public const string BOA_KEY                                                   = "BoA";
	public const string SLOTOMANIA_KEY                                            = "Slotomania";
	public const string CAESAR_SLOT_KEY                                           = "CaesarSlot";
	public const string IPHONE_KEY                                                = "IPhone";
	public const string IPAD_KEY                                                  = "IPad";

	public const string COIN_DOZER_VANILLA_KEY                                    = "CoinDozerVanilla";
	public const string COIN_DOZER_JACKPOT_KEY                                    = "CoinDozerJackpot";
	public const string COIN_DOZER_PIRATES_KEY                                    = "CoinDozerPirates";
	public const string COIN_DOZER_HAUNTED_KEY                                    = "CoinDozerHaunted";
	public const string TAP_2_RICHES_KEY                                          = "Taps2Riches";

	public const string COIN_WEIGHTS_KEY                                          = "CoinWeights";
	public const string CHIP_WEIGHTS_KEY                                          = "ChipWeights";

	public const string INITIAL_KEY                                               = "Initial";
	public const string MAX_KEY                                                   = "Max";

	/// <summary>
	/// Each of these prefixes ends in a dot, so the caller appends the next segment directly
	/// instead of formatting it.
	/// </summary>
	public const string SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS_KEY                  = "ScratchOff.OutcomeTable.";
	public const string SCRATCH_OFF_INITIAL_COIN_REWARD_VALUE_KEY                 = "ScratchOff.Tutorial.CoinReward.";
	public const string SCRATCH_OFF_INITIAL_REWARD_VALUES_KEY                     = "ScratchOff.Tutorial.Rewards.";
	public const string SCRATCH_OFF_CHEST_NUM_REWARDS_KEY                         = "ScratchOff.ChestNumRewards.";
	public const string SCRATCH_OFF_REWARD_WEIGHTS_KEY                            = "ScratchOff.PrizeWeights.";

	public const string FTUE_SPECIAL_COIN_SCRIPT_DEFAULT                          = @"Teal,0.00,-1.9,Red,-0.25,-1.00,Silver,0.00,0.00,Blue,-0.85,-1.00,Silver,0.00,-1.00,Blue,0.25,-1.00,Dollar,0.00,0.30,Silver,-0.25,-0.50,Red,0.25,-1.90,Blue,0.00,-1.00,Silver,0.25,-0.50,Silver,-0.75,-0.25,Blue,0.50,-0.29,Teal,-0.65,-0.29,Dollar,0.65,0.00,Red,0.75,-0.20,Silver,-0.75,-1.50,Silver,0.65,-1.75,Silver,0.25,-0.29,Silver,-0.50,-0.50";
	public const string FTUE_PRIZE_SCRIPT_DEFAULT                                 = "Watch.Red";

	private const int DOZER_DOLLAR_EARNED_MULTIPLIER_DEFAULT                      = 4;
	private const float DOZER_DOLLAR_COST_MULTIPLIER_DEFAULT                      = 4.0f;
	private const int DOZER_DOLLAR_BOUGHT_MULTIPLIER_DEFAULT                      = 1;

	private const int TAPJOY_REWARD_AMOUNT_DEFAULT                                = 5;
	private const int TAPJOY_UNCOMMON_REWARD_THRESHOLD_DEFAULT                    = 250;

	private const string PRIMARY_CURRENCY_TIER_1_PRODUCT_ID_DEFAULT               = "currency.primary.variant.one";
	private const string PRIMARY_CURRENCY_TIER_2_PRODUCT_ID_DEFAULT               = "currency.primary.variant.five";
	private const string PRIMARY_CURRENCY_TIER_3_PRODUCT_ID_DEFAULT               = "currency.primary.variant.ten";
	private const string PRIMARY_CURRENCY_TIER_1_SALE_PRODUCT_ID_DEFAULT          = "currency.primary.sale.one";
	private const string PRIMARY_CURRENCY_TIER_2_SALE_PRODUCT_ID_DEFAULT          = "currency.primary.sale.five";
	private const string PRIMARY_CURRENCY_TIER_3_SALE_PRODUCT_ID_DEFAULT          = "currency.primary.sale.ten";

	private const string PREMIUM_CURRENCY_TIER_1_PRODUCT_ID_DEFAULT               = "currency.premium.variant.one";
	private const string PREMIUM_CURRENCY_TIER_2_PRODUCT_ID_DEFAULT               = "currency.premium.variant.two";
	private const string PREMIUM_CURRENCY_TIER_3_PRODUCT_ID_DEFAULT               = "currency.premium.variant.three";
	private const string PREMIUM_CURRENCY_TIER_1_SALE_PRODUCT_ID_DEFAULT          = "currency.premium.sale.one";
	private const string PREMIUM_CURRENCY_TIER_2_SALE_PRODUCT_ID_DEFAULT          = "currency.premium.sale.two";
	private const string PREMIUM_CURRENCY_TIER_3_SALE_PRODUCT_ID_DEFAULT          = "currency.premium.sale.three";

	private const int PREMIUM_CURRENCY_TIER_1_VALUE_DEFAULT                       = 5;
	private const int PREMIUM_CURRENCY_TIER_2_VALUE_DEFAULT                       = 30;
	private const int PREMIUM_CURRENCY_TIER_3_VALUE_DEFAULT                       = 100;
	private const int PREMIUM_CURRENCY_TIER_1_SALE_VALUE_DEFAULT                  = 10;
	private const int PREMIUM_CURRENCY_TIER_2_SALE_VALUE_DEFAULT                  = 60;
	private const int PREMIUM_CURRENCY_TIER_3_SALE_VALUE_DEFAULT                  = 200;

	private const string PRIMARY_CURRENCY_TIER_1_DISCOUNT_1_PRODUCT_ID_DEFAULT    = "currency.primary.d20.p0.8";
	private const string PRIMARY_CURRENCY_TIER_2_DISCOUNT_1_PRODUCT_ID_DEFAULT    = "currency.primary.d20.p4";
	private const string PRIMARY_CURRENCY_TIER_3_DISCOUNT_1_PRODUCT_ID_DEFAULT    = "currency.primary.d20.p8";
	private const string PRIMARY_CURRENCY_TIER_1_DISCOUNT_2_PRODUCT_ID_DEFAULT    = "currency.primary.d40.p0.6";
	private const string PRIMARY_CURRENCY_TIER_2_DISCOUNT_2_PRODUCT_ID_DEFAULT    = "currency.primary.d40.p3";
	private const string PRIMARY_CURRENCY_TIER_3_DISCOUNT_2_PRODUCT_ID_DEFAULT    = "currency.primary.d40.p6";

	private const string PREMIUM_CURRENCY_TIER_1_DISCOUNT_1_PRODUCT_ID_DEFAULT    = "currency.premium.d20.p1.6";
	private const string PREMIUM_CURRENCY_TIER_2_DISCOUNT_1_PRODUCT_ID_DEFAULT    = "currency.premium.d20.p8";
	private const string PREMIUM_CURRENCY_TIER_3_DISCOUNT_1_PRODUCT_ID_DEFAULT    = "currency.premium.d20.p16";
	private const string PREMIUM_CURRENCY_TIER_1_DISCOUNT_2_PRODUCT_ID_DEFAULT    = "currency.premium.d40.p1.2";
	private const string PREMIUM_CURRENCY_TIER_2_DISCOUNT_2_PRODUCT_ID_DEFAULT    = "currency.premium.d40.p6";
	private const string PREMIUM_CURRENCY_TIER_3_DISCOUNT_2_PRODUCT_ID_DEFAULT    = "currency.premium.d40.p12";
	
	/// <summary>
	/// Each format has one placeholder; for tier 2 the first gives
	/// "Prizes.Prizelines.Requirements.Tier2".
	/// </summary>
	public const string PRIZELINE_REQUIREMENTS_FORMAT_KEY                         = "Prizes.Prizelines.Requirements.Tier{0}";
	public const string PRIZELINE_UPGRADE_COST_FORMAT_KEY                         = "Prizes.Prizelines.UpgradeCost.Tier{0}";
	public const string PRIZELINE_LEVEL_UNLOCK_FORMAT_KEY                         = "Prizes.Prizelines.LevelUnlock.{0}";
	/// <summary>
	/// Joins three parts with dots; for example "a", "b", "c" becomes "a.b.c".
	/// </summary>
	public const string COIN_WEIGHT_STRING_FORMAT                                 = "{0}.{1}.{2}";

	/// <summary>
	/// The default of 0.027 lies inside the range 0.021 to 0.029 set by the two constants below.
	/// </summary>
	private const float FIXED_DELTA_TIME_DEFAULT                                  = 0.027f;
	private const float FIXED_DELTA_TIME_MIN                                      = 0.021f;
	private const float FIXED_DELTA_TIME_MAX                                      = 0.029f;

	/// <summary>
	/// The two literals join into one constant holding both names, separated by a comma.
	/// </summary>
	private const string WATERFALL_DEFAULTS                                       = "CrossPromo_CDToast_T2R," + "CrossPromo_CDToast_CDC";


	// Mystery Box Variables
	public const string MYSTERY_BOX_WEIGHTS_STRING_FORMAT = "MysteryBox.Weights.{0}";
	/// <summary>
	/// Filled with one argument; for example 3 gives "MysteryBox.Amounts.3".
	/// </summary>
	public const string MYSTERY_BOX_AMOUNTS_STRING_FORMAT = "MysteryBox.Amounts.{0}";

	// Fortune Wheel Variables
	public const string SPIN_WHEEL_REWARD_TYPE_FORMAT     = "FortuneWheel.Rewards.{0}.Type";
	public const string SPIN_WHEEL_REWARD_VALUE_FORMAT    = "FortuneWheel.Rewards.{0}.Value";
	public const string SPIN_WHEEL_REWARD_WEIGHT_FORMAT   = "FortuneWheel.Rewards.{0}.Weight";



	/// <summary>
	/// Matches the id against the three private tier keys with ==, which compares strings ordinally
	/// and is case-sensitive. "SlotSpinsTier2" returns the tier 2 cost. "slotspinstier2", an
	/// unknown id or null falls through to the final else and returns the tier 1 cost.
	/// </summary>
	public static int get_slot_spin_cost(string id)
	{
		if (id == SLOT_SPINS_TIER_1_KEY)
		{
			return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_1.Value;
		}
		else if (id == SLOT_SPINS_TIER_2_KEY)
		{
			return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_2.Value;
		}
		else if (id == SLOT_SPINS_TIER_3_KEY)
		{
			return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_3.Value;
		}
		else
		{
			// Any id that is not one of the three tier keys, null included, is charged the tier 1
			// cost.
			return PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_1.Value;
		}
	}

	public static bool IsImpulseSaveEnabled
	{
		get
		{ 
            // Lowercases the value and removes every space, because Replace with a null new value
            // deletes the matches. "Dozer Dollar" becomes "dozerdollar" and returns true. Other
            // whitespace, such as tabs, is kept, so such a value gives false. Value must be
            // non-null, because ToLower is called on it directly.
            string type = IMPULSE_SAVE_SYSTEM_TYPE.Value.ToLower().Replace(" ", null);
			return type == "dozerdollar";
		}
	}

	public static bool IsImpulseSpawnEnabled
	{
		get
		{
            // Applies the same normalisation and comparison to the spawn setting, which is
            // separate from the save setting, so the two can differ.
            string type = IMPULSE_SPAWN_SYSTEM_TYPE.Value.ToLower().Replace(" ", null);
            return type == "dozerdollar";
		}
	}

	public static Sigmoid CASINO_BOX_COLLIDER_SIGMOID
	{
		get
		{
			// A new Sigmoid is built on every read, so a change to any of the four variables shows
			// on the next access. Arguments go in the order y-min, y-range, slope, x-offset.
			// Convert.ToSingle turns each Value into a float whatever its type.
			return new Sigmoid(
				System.Convert.ToSingle(CHIP_DOZER_BOX_COLLIDER_SIGMOID_Y_MIN.Value),
				System.Convert.ToSingle(CHIP_DOZER_BOX_COLLIDER_SIGMOID_Y_RANGE.Value),
				System.Convert.ToSingle(CHIP_DOZER_BOX_COLLIDER_SIGMOID_SLOPE.Value),
				System.Convert.ToSingle(CHIP_DOZER_BOX_COLLIDER_SIGMOID_X_OFFSET.Value));
		}
	}

	public static Sigmoid CASINO_PIT_COLLIDER_SIGMOID
	{
		get
		{
			// Uses the same argument order as the box sigmoid, but reads four separate pit
			// variables, so the two curves are tuned independently.
			return new Sigmoid(
				System.Convert.ToSingle(CHIP_DOZER_PIT_COLLIDER_SIGMOID_Y_MIN.Value),
				System.Convert.ToSingle(CHIP_DOZER_PIT_COLLIDER_SIGMOID_Y_RANGE.Value),
				System.Convert.ToSingle(CHIP_DOZER_PIT_COLLIDER_SIGMOID_SLOPE.Value),
				System.Convert.ToSingle(CHIP_DOZER_PIT_COLLIDER_SIGMOID_X_OFFSET.Value));
		}
	}

    /*
	==================================================================================

		Set up 

	==================================================================================
	*/
	public static void initialize()
	{
		// The flag makes the method idempotent: the first call sets it, and every later call
		// returns here. Setting the flag is the method's only effect.
		if (ABVariables.s_initialize_called)
		{
			return;
		}
		ABVariables.s_initialize_called = true;
	}

	/*
	==================================================================================
		Wrappers
	==================================================================================
	*/
	public static ABVariableBase find(string name)
	{
		// Every typed getter below resolves its name through this single lookup.
		return ABVariableBase.find(name);
	}

	public static bool get_bool(string name, bool? on_fail_value = null)
	{
		// The `as` cast yields null both when nothing is found and when the found object is not an
		// ABVariableBool. Either way the fallback is returned, which is false when none is given.
		var ab_var = find(name) as ABVariableBool;
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value ?? false;
		}
	}

	public static int get_int(string name, int? on_fail_value = null)
	{
		// The same pattern applies here. A missing name or a non-ABVariableInt result returns
		// on_fail_value, or 0 when the caller passes nothing.
		var ab_var = find(name) as ABVariableInt;
		
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value ?? 0;
		}
	}

	public static float get_float(string name, float? on_fail_value = null)
	{
		// Values are not converted between types. Only an ABVariableFloat, or a type derived from
		// it, supplies the value; anything else gives on_fail_value, or 0f.
		var ab_var = find(name) as ABVariableFloat;
		
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value ?? 0f;
		}
	}

	public static string get_string(string name, string on_fail_value = null)
	{
		// Unlike the value-type getters, the default fallback here is null. A caller that omits
		// on_fail_value must handle a null result.
		var ab_var = find(name) as ABVariableString;
		
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value;
		}
	}

	public static string[] get_string_array(string name, string[] on_fail_value = null)
	{
		// The default fallback is null, not an empty array. A caller that iterates the result
		// without passing on_fail_value must check for null first.
		var ab_var = find(name) as ABVariableArrayString;
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value;
		}
	}

	public static int[] get_int_array(string name, int[] on_fail_value = null)
	{
		// The same rule applies here. A non-ABVariableArrayInt result or a missing name returns
		// on_fail_value, which is null by default.
		var ab_var = find(name) as ABVariableArrayInt;
		if (ab_var !=  null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value;
		}
	}

	public static float[] get_float_array(string name, float[] on_fail_value = null)
	{
		// Returns the ABVariableArrayFloat's Value, or on_fail_value (null by default) for any
		// other outcome of the lookup.
		var ab_var = find(name) as ABVariableArrayFloat;
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value;
		}
	}

	public static bool[] get_bool_array(string name, bool[] on_fail_value = null)
	{
		// Returns the ABVariableArrayBool's Value, or on_fail_value (null by default) when the
		// cast fails.
		var ab_var = find(name) as ABVariableArrayBool;
		if (ab_var != null)
		{
			return ab_var.Value;
		}
		else
		{
			return on_fail_value;
		}
	}
}
