public partial class ABVariables
{
    /// <summary>
    /// Declares the game's tunable settings as static readonly fields, each a wrapper built from a
    /// dot-separated key string and a default value of type int, float, bool, string or an array of
    /// these. Field names and keys share feature prefixes, among them scratch-off, regen, premium
    /// currency, interstitials, shop, packs, incentivized video, toasts, prizes, coin weights,
    /// mystery box, wheel and crafting. There are no methods. The class's static initialisers
    /// create every wrapper once, in the textual order of this declaration, so a field may only use
    /// fields declared above it. Int and float wrappers also take two nullable values after the
    /// default.
    /// </summary>
    public static readonly ABVariableInt SCRATCH_OFF_UNLOCK_LEVEL = new ABVariableInt("ScratchOff.UnlockLevel", 0, null, null);
    /// <summary>
    /// Default 1, with the first nullable value set to 0 and the second left null.
    /// SCRATCH_OFF_UNLOCK_LEVEL just above passes null for both, so it is the only scratch-off int
    /// here that gives nothing after its default.
    /// </summary>
    public static readonly ABVariableInt SCRATCH_OFF_COIN_LIMIT = new ABVariableInt("ScratchOff.ScratchOffCoin.FieldLimit", 1, new int?(0), null);
    /// <summary>
    /// Cost default 6, with first nullable value 1. The wrapper holds only a number, so which
    /// currency is charged is up to the code that reads it, not this declaration.
    /// </summary>
    public static readonly ABVariableInt SCRATCH_OFF_DOUBLE_POINTS_COSTS = new ABVariableInt("ScratchOff.DoublePointsCost", 6, new int?(1), null);
    /// <summary>
    /// Three separate float wrappers in fixed order Standard, NearMiss, Lucky, the same outcome
    /// names used as strings in SCRATCH_OFF_INITIAL_SCORE_VALUES. The defaults 10, 7 and 3 sum to
    /// 20, so as relative shares they are 10/20 = 50%, 7/20 = 35% and 3/20 = 15%. Each has first
    /// nullable value 0f. Because every entry has its own key, one weight can change without
    /// touching the others, but reordering the array changes what index 0, 1 and 2 stand for.
    /// </summary>
    public static readonly ABVariableFloat[] SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS = new ABVariableFloat[3]   { new ABVariableFloat("ScratchOff.OutcomeTable.Standard", 10f, new float?(0.0f), null), new ABVariableFloat("ScratchOff.OutcomeTable.NearMiss", 7f, new float?(0.0f), null), new ABVariableFloat("ScratchOff.OutcomeTable.Lucky", 3f, new float?(0.0f), null) };
    /// <summary>
    /// One array wrapper holding nine floats under a single key, unlike the per-entry wrappers of
    /// SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS. The defaults 6, 4, 3, 6, 4, 3, 2, 1, 1 sum to 30, so
    /// as shares the first entry is 6/30 = 20% and each of the last two is 1/30, about 3.3%. The
    /// run 6, 4, 3 appears twice before the list tapers to 2, 1, 1.
    /// </summary>
    public static readonly ABVariableArrayFloat SCRATCH_OFF_FIELD_VALUE_STANDARD_WEIGHTS = new ABVariableArrayFloat("ScratchOff.StandardTableWeights", 6f, 4f, 3f, 6f, 4f, 3f, 2f, 1f, 1f);
    /// <summary>
    /// Four play-on costs, all defaulting to 2 with first nullable value 1. The keys run Tier0 to
    /// Tier3, so the array index equals the tier number in the key; an index of 4 or more throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static readonly ABVariableInt[] SCRATCH_OFF_KEEP_PLAYING_COSTS = new ABVariableInt[4]   { new ABVariableInt("ScratchOff.PlayOnCost.Tier0", 2, new int?(1), null), new ABVariableInt("ScratchOff.PlayOnCost.Tier1", 2, new int?(1), null), new ABVariableInt("ScratchOff.PlayOnCost.Tier2", 2, new int?(1), null), new ABVariableInt("ScratchOff.PlayOnCost.Tier3", 2, new int?(1), null) };
    /// <summary>
    /// Chest point requirements 75, 100, 125 and 150, rising by 25 per step. Unlike
    /// SCRATCH_OFF_KEEP_PLAYING_COSTS, these keys run Tier1 to Tier4, so index 0 holds Tier1 and
    /// index i holds Tier i + 1. Code that uses one tier number to index both arrays is off by one
    /// on one of them.
    /// </summary>
    public static readonly ABVariableInt[] SCRATCH_OFF_CHEST_POINT_REQUIREMENTS = new ABVariableInt[4]   { new ABVariableInt("ScratchOff.ChestRequirements.Tier1", 75, new int?(1), null), new ABVariableInt("ScratchOff.ChestRequirements.Tier2", 100, new int?(1), null), new ABVariableInt("ScratchOff.ChestRequirements.Tier3", 125, new int?(1), null), new ABVariableInt("ScratchOff.ChestRequirements.Tier4", 150, new int?(1), null) };
    /// <summary>
    /// Tutorial toggle defaulting to true; its key names step 1 of the keep-playing tutorial, and
    /// SCRATCH_OFF_KEEP_PLAYING_TUTORIAL_TEXT holds the matching text.
    /// </summary>
    public static readonly ABVariableBool SCRATCH_OFF_KEEP_PLAYING_TUTORIAL_ENABLED = new ABVariableBool("ScratchOff.Tutorial.KeepPlaying.Step1Enabled", true);
    /// <summary>
    /// Default tutorial text as one plain string; the capitalised RARE is literal text, and nothing
    /// in this declaration formats or splits it.
    /// </summary>
    public static readonly ABVariableString SCRATCH_OFF_KEEP_PLAYING_TUTORIAL_TEXT = new ABVariableString("ScratchOff.Tutorial.KeepPlaying.Text", "Keep playing to Upgrade Chest for more Reward Items and chance for RARE Prizes!");
    /// <summary>
    /// Ten array wrappers, each holding three outcome names drawn from Standard, NearMiss and
    /// Lucky. Keys run One to Ten while indices run 0 to 9, so index i carries key word i + 1.
    /// Entries Five, Seven and Eight have identical defaults, and only Nine is all Lucky. A reader
    /// that maps these strings back to outcomes must match spelling and case exactly, including the
    /// capital M in NearMiss, or the name will not match any entry in
    /// SCRATCH_OFF_FIELD_VALUE_TYPE_WEIGHTS.
    /// </summary>
    public static readonly ABVariableArrayString[] SCRATCH_OFF_INITIAL_SCORE_VALUES = new ABVariableArrayString[10]
    {
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.One", "NearMiss", "Lucky", "NearMiss"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Two", "Standard", "NearMiss", "Lucky"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Three", "Lucky", "NearMiss", "Lucky"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Four", "Standard", "Lucky", "NearMiss"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Five", "Lucky", "Lucky", "NearMiss"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Six", "NearMiss", "Lucky", "NearMiss"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Seven", "Lucky", "Lucky", "NearMiss"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Eight", "Lucky", "Lucky", "NearMiss"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Nine", "Lucky", "Lucky", "Lucky"),
        new ABVariableArrayString("ScratchOff.Tutorial.InitialResults.Ten", "NearMiss", "Lucky", "NearMiss")
    };
    /// <summary>
    /// Layout index default 0 with first nullable value also 0, so the default equals the lowest
    /// value given. Its key has no feature prefix, unlike most keys in this declaration.
    /// </summary>
    public static readonly ABVariableInt STARTING_LAYOUT_INDEX = new ABVariableInt("StartingLayoutIndex", 0, new int?(0), null);
    /// <summary>
    /// Puzzle system unlock level 5, first nullable value 0. The PremiumCurrency.Cost.Puzzles and
    /// PremiumCurrency.Earn.Puzzles settings further down share the Puzzles name with this one.
    /// </summary>
    public static readonly ABVariableInt PUZZLE_UNLOCK_LEVEL = new ABVariableInt("PuzzleSystemUnlockLevel", 5, new int?(0), null);
    /// <summary>
    /// Local notification toggles are four separate bools for regen and days 1 to 3, defaulting
    /// true, true, false, true; among them only Day2 starts as false.
    /// </summary>
    public static readonly ABVariableBool NOTIFICATION_REGEN_ENABLED = new ABVariableBool("Notification.Regen.Enabled", true);
    public static readonly ABVariableBool NOTIFICATION_DAY1_ENABLED = new ABVariableBool("Notification.Day1.Enabled", true);
    public static readonly ABVariableBool NOTIFICATION_DAY2_ENABLED = new ABVariableBool("Notification.Day2.Enabled", false);
    public static readonly ABVariableBool NOTIFICATION_DAY3_ENABLED = new ABVariableBool("Notification.Day3.Enabled", true);
    /// <summary>
    /// Themed-sale notification offsets are floats counted in hours per their keys, one after the
    /// sale starts and one before it expires; both default to 1f and give no nullable values.
    /// </summary>
    public static readonly ABVariableFloat NOTIFICATION_THEMED_SALES_AFTER_START_HOURS = new ABVariableFloat("Notification.ThemedSales.NotificationHoursAfterStart", 1f, null, null);
    /// <summary>
    /// With both themed-sale offsets at 1 hour, a sale lasting under 2 hours would have its
    /// after-start point fall later than its before-expiration point.
    /// </summary>
    public static readonly ABVariableFloat NOTIFICATION_THEMED_SALES_BEFORE_EXPIRATION_HOURS = new ABVariableFloat("Notification.ThemedSales.NotificationHoursBeforeExpiration", 1f, null, null);
    /// <summary>
    /// Seasonal content uses 12 hours before expiration, twelve times the 1-hour offset in
    /// NOTIFICATION_THEMED_SALES_BEFORE_EXPIRATION_HOURS.
    /// </summary>
    public static readonly ABVariableFloat NOTIFICATION_SEASONAL_CONTENT_BEFORE_EXPIRATION_HOURS = new ABVariableFloat("Notification.SeasonalContent.HoursBeforeExpiration", 12f, null, null);
    /// <summary>
    /// Two reward names in order, PrizeRandom then CoinGift, both stored under the single key
    /// SlotRewardFTUE; the order of the two strings is kept as written.
    /// </summary>
    public static readonly ABVariableArrayString SLOT_REWARD_FTUE = new ABVariableArrayString("SlotRewardFTUE", "PrizeRandom", "CoinGift");
    /// <summary>
    /// The FTUE spawn system has two scripts, each with its own bool: the special-coin toggle
    /// defaults to false and the prize toggle to true, so with defaults only the prize script's
    /// toggle is on.
    /// </summary>
    public static readonly ABVariableBool FTUE_SPECIAL_COIN_SCRIPT_ENABLED = new ABVariableBool("FTUESpawnSystem.SpecialCoinScriptEnabled", false);
    public static readonly ABVariableBool FTUE_PRIZE_SCRIPT_ENABLED = new ABVariableBool("FTUESpawnSystem.PrizeScriptEnabled", true);
    /// <summary>
    /// The default script is one comma-separated string of 60 fields, read as 20 groups of three: a
    /// coin name (Teal, Red, Silver, Blue or Dollar) followed by two signed decimals. Most decimals
    /// carry two places, but the first group's second number is written -1.9, so a reader must
    /// parse numbers rather than rely on fixed widths. Dropping or adding a single field shifts
    /// every later group out of step.
    /// </summary>
    public static readonly ABVariableString FTUE_SPECIAL_COIN_SCRIPT = new ABVariableString("FTUESpawnSystem.SpecialCoinScript", "Teal,0.00,-1.9,Red,-0.25,-1.00,Silver,0.00,0.00,Blue,-0.85,-1.00,Silver,0.00,-1.00,Blue,0.25,-1.00,Dollar,0.00,0.30,Silver,-0.25,-0.50,Red,0.25,-1.90,Blue,0.00,-1.00,Silver,0.25,-0.50,Silver,-0.75,-0.25,Blue,0.50,-0.29,Teal,-0.65,-0.29,Dollar,0.65,0.00,Red,0.75,-0.20,Silver,-0.75,-1.50,Silver,0.65,-1.75,Silver,0.25,-0.29,Silver,-0.50,-0.50");
    /// <summary>
    /// Prize script default is a dot-joined pair; its first part, Watch, matches the Watch segment
    /// in the key of PRIZELINE_LEVEL_UNLOCK_WATCH.
    /// </summary>
    public static readonly ABVariableString FTUE_PRIZE_SCRIPT = new ABVariableString("FTUESpawnSystem.PrizeScript", "Watch.Red");
    /// <summary>
    /// Regen limit base default 0 with both nullable values null; every regen key starts with
    /// Regen.
    /// </summary>
    public static readonly ABVariableInt REGEN_LIMIT_BASE = new ABVariableInt("Regen.RegeLimitBase", 0, null, null);
    /// <summary>
    /// Online and offline regen bases default to 30 and 540 seconds per the field names, each with
    /// first nullable value 1. 540 / 30 = 18, so the offline base is eighteen times the online one.
    /// </summary>
    public static readonly ABVariableInt ONLINE_REGEN_BASE_SECONDS = new ABVariableInt("Regen.OnlineRegenBase", 30, new int?(1), null);
    public static readonly ABVariableInt OFFLINE_REGEN_BASE_SECONDS = new ABVariableInt("Regen.OfflineRegenBase", 540, new int?(1), null);
    /// <summary>
    /// Nineteen coin regen limits for machine one: 40, then 42 up to 59. The first step is +2 and
    /// every later step +1, so entry i for i ≥ 1 equals 41 + i; index 5, for example, holds 46 and
    /// index 18 holds 59.
    /// </summary>
    public static readonly ABVariableArrayInt BONUS_COIN_REGEN_LIMIT_ONE = new ABVariableArrayInt("Regen.MachineOne.CoinRegenLimit", 40, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59);
    /// <summary>
    /// Machine two's list also has 19 entries, running 0 to 36 in steps of 2, so entry i equals 2i
    /// and index 5 holds 10. Code that uses one index for both machine lists relies on the two
    /// having equal lengths; a shorter list for either would run out of range first.
    /// </summary>
    public static readonly ABVariableArrayInt BONUS_COIN_REGEN_LIMIT_TWO = new ABVariableArrayInt("Regen.MachineTwo.CoinRegenLimit", 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36);
    /// <summary>
    /// Cooldown amount default 15, first nullable value 0. Field and key names switch between
    /// DozerDollar and PremiumCurrency: the DOZER_DOLLAR_EARN_ fields below use keys under
    /// PremiumCurrency.Earn, so tracing a setting means searching under both names.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_COIN_COOLDOWN = new ABVariableInt("DozerDollarCoinCooldownAmount", 15, new int?(0), null);
    /// <summary>
    /// Starting balances default to 40 primary and 5 premium currency, each with first nullable
    /// value 0.
    /// </summary>
    public static readonly ABVariableInt PRIMARY_CURRENCY_STARTING_AMOUNT = new ABVariableInt("PrimaryCurrencyStartingAmount", 40, new int?(0), null);
    /// <summary>
    /// Five premium at start equals the price of 5 in PREMIUM_CURRENCY_COST_COIN_SHOWER, so the
    /// starting balance covers exactly one such purchase and nothing is left over.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_STARTING_AMOUNT = new ABVariableInt("PremiumCurrencyStartingAmount", 5, new int?(0), null);
    /// <summary>
    /// The earned, bought and cost multipliers take their defaults from named _DEFAULT values
    /// rather than literals. A const default is fixed at compile time; a static readonly default
    /// must be initialised before this line runs, otherwise this wrapper receives that field's zero
    /// value.
    /// </summary>
    public static readonly ABVariableInt DOZER_DOLLAR_EARNED_MULTIPLIER = new ABVariableInt("DozerDollarEarnedMultiplier", DOZER_DOLLAR_EARNED_MULTIPLIER_DEFAULT, new int?(1), null);
    public static readonly ABVariableInt DOZER_DOLLAR_BOUGHT_MULTIPLIER = new ABVariableInt("DozerDollarBoughtMultiplier", DOZER_DOLLAR_BOUGHT_MULTIPLIER_DEFAULT, new int?(1), null);
    /// <summary>
    /// The cost multiplier is a float wrapper with first nullable value 1f, while the earned and
    /// bought multipliers are ints with first nullable value 1.
    /// </summary>
    public static readonly ABVariableFloat DOZER_DOLLAR_COST_MULTIPLIER = new ABVariableFloat("DozerDollarCostMultiplier", DOZER_DOLLAR_COST_MULTIPLIER_DEFAULT, new float?(1f), null);
    /// <summary>
    /// Premium prices for bonus items: coin shower 5, coin wall 3, prize box 5, gift coin 5, giant
    /// coin 5, chance chip 5 and speed coin 5, each with first nullable value 1. Only the coin wall
    /// differs, at 3.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_COIN_SHOWER = new ABVariableInt("PremiumCurrency.Cost.BonusItem.CoinShower", 5, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_COIN_WALL = new ABVariableInt("PremiumCurrency.Cost.BonusItem.CoinWall", 3, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PRIZE_BOX = new ABVariableInt("PremiumCurrency.Cost.BonusItem.PrizeBox", 5, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_GIFT_COIN = new ABVariableInt("PremiumCurrency.Cost.BonusItem.GiftCoin", 5, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_GIANT_COIN = new ABVariableInt("PremiumCurrency.Cost.BonusItem.GiantCoin", 5, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_CHANCE_CHIP = new ABVariableInt("PremiumCurrency.Cost.BonusItem.ChanceChip", 5, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SPEED_COIN = new ABVariableInt("PremiumCurrency.Cost.BonusItem.SpeedCoin", 5, new int?(1), null);
    /// <summary>
    /// Miscellaneous premium prices: prize line tier unlock 12, impulse spawn 3 and impulse save 3.
    /// The impulse prices share their names with IMPULSE_SPAWN_SYSTEM_TYPE and
    /// IMPULSE_SAVE_SYSTEM_TYPE, whose string defaults are both disabled.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PRIZE_LINE_TIER_UNLOCK = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PrizeLineTierUnlock", 12, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_IMPULSE_SPAWN = new ABVariableInt("PremiumCurrency.Cost.MiscItem.ImpulseSpawn", 3, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_IMPULSE_SAVE = new ABVariableInt("PremiumCurrency.Cost.MiscItem.ImpulseSave", 3, new int?(1), null);
    /// <summary>
    /// Puzzle piece pricing comes as base 10, cap 30 and increment 2. Stepping up from the base by
    /// the increment reaches the cap after (30 - 10) / 2 = 10 steps: 10, 12, 14 and so on up to 30.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_PIECE_BASE = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PuzzlePiece.Base", 10, new int?(1), null);
    /// <summary>
    /// Cap 30 is three times the base 10, and both have first nullable value 1.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_PIECE_CAP = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PuzzlePiece.Cap", 30, new int?(1), null);
    /// <summary>
    /// Increment 2 with first nullable value 1, so the smallest value spelled out is still a
    /// positive step.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_PIECE_INCREMENT = new ABVariableInt("PremiumCurrency.Cost.MiscItem.PuzzlePiece.Increment", 2, new int?(1), null);
    /// <summary>
    /// The AnyPrize base is the only PREMIUM_CURRENCY_COST_ field whose first nullable value, 2,
    /// equals its default of 2; every other one uses 1.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_ANY_PRIZE_BASE = new ABVariableInt("PremiumCurrency.Cost.MiscItem.AnyPrize.Base", 2, new int?(2), null);
    /// <summary>
    /// Slot spin tiers cost 3, 6 and 10: tier 2 doubles tier 1, while tier 3 adds 4 rather than
    /// doubling again to 12.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_1 = new ABVariableInt("PremiumCurrency.Cost.SlotSpins.SlotSpinsTier1", 3, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_2 = new ABVariableInt("PremiumCurrency.Cost.SlotSpins.SlotSpinsTier2", 6, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_SLOT_SPINS_TIER_3 = new ABVariableInt("PremiumCurrency.Cost.SlotSpins.SlotSpinsTier3", 10, new int?(1), null);
    /// <summary>
    /// Puzzle unlock prices: Paplinko and Songz cost 30, the other four 10. These six puzzles are
    /// the same six covered by the DOZER_DOLLAR_EARN_TIMER_SKIP_ fields further down.
    /// </summary>
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_HORSE_FRENZY = new ABVariableInt("PremiumCurrency.Cost.Puzzles.HorseFrenzy", 10, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_MOVIEZ = new ABVariableInt("PremiumCurrency.Cost.Puzzles.Moviez", 10, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_PAPLINKO = new ABVariableInt("PremiumCurrency.Cost.Puzzles.Paplinko", 30, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_PRIZE_CLAW = new ABVariableInt("PremiumCurrency.Cost.Puzzles.PrizeClaw", 10, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_PRIZE_CLAW_TWO = new ABVariableInt("PremiumCurrency.Cost.Puzzles.PrizeClawTwo", 10, new int?(1), null);
    public static readonly ABVariableInt PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_SONGZ = new ABVariableInt("PremiumCurrency.Cost.Puzzles.Songz", 30, new int?(1), null);
    /// <summary>
    /// Premium earnings per puzzle are array wrappers. CoinDozer, FrogToss, HorseFrenzy and the
    /// other named puzzles give one value each, while the carnival and casino-map pieces give two,
    /// 2 then 1. Code that expects two values per entry finds only one for the single-value
    /// puzzles.
    /// </summary>
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_COIN_DOZER = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CoinDozer", 5);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_FROG_TOSS = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.FrogToss", 6);
    /// <summary>
    /// HorseFrenzy earns 12, two more than its unlock price of 10 in
    /// PREMIUM_CURRENCY_COST_PUZZLE_UNLOCK_HORSE_FRENZY.
    /// </summary>
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_HORSE_FRENZY = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.HorseFrenzy", 12);
    /// <summary>
    /// Moviez, Paplinko, PrizeClaw, PrizeClawTwo and Songz all earn 15; for Paplinko and Songz that
    /// is half their unlock price of 30.
    /// </summary>
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_MOVIEZ = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Moviez", 15);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_PAPLINKO = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Paplinko", 15);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_PRIZE_CLAW = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.PrizeClaw", 15);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_PRIZE_CLAW_TWO = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.PrizeClawTwo", 15);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_SONGZ = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Songz", 15);
    /// <summary>
    /// Every carnival piece defaults to the same pair 2, 1. Set A has carousel, Ferris wheel and
    /// swing, set B bounce house, bumper cars and gravitron, and set C tea cup and train, so the
    /// sets differ only by key.
    /// </summary>
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_A_CAROUSEL = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalACarousel", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_A_FERRIS_WHEEL = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalAFerrisWheel", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_A_SWING = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalASwing", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_B_BOUNCE_HOUSE = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalBBounceHouse", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_B_BUMPER_CARS = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalBBumperCars", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_B_GRAVITRON = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalBGravitron", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_C_TEA_CUP = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalCTeaCup", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CARNIVAL_C_TRAIN = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CarnivalCTrain", 2, 1);
    /// <summary>
    /// Casino games go back to single values: blackjack 5, craps 20, poker 15, roulette 10 and
    /// slots 7. Craps, at 20, is the largest default among all the puzzle earnings.
    /// </summary>
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_BLACKJACK = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Blackjack", 5);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CRAPS = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Craps", 20);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_POKER = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Poker", 15);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_ROULETTE = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Roulette", 10);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_SLOTS = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.Slots", 7);
    /// <summary>
    /// Three casino map pieces numbered 0 to 2 in their keys, each defaulting to the pair 2, 1 like
    /// the carnival pieces.
    /// </summary>
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CASINO_MAP_A_PIECE_0 = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CasinoMapAPiece0", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CASINO_MAP_A_PIECE_1 = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CasinoMapAPiece1", 2, 1);
    public static readonly ABVariableArrayInt DOZER_DOLLAR_EARN_PUZZLE_CASINO_MAP_A_PIECE_2 = new ABVariableArrayInt("PremiumCurrency.Earn.Puzzles.CasinoMapAPiece2", 2, 1);
    /// <summary>
    /// Timer-skip earnings: HorseFrenzy 3 and the other five 4, each with first nullable value 1.
    /// These are scalar ints, unlike the array-valued puzzle earnings above.
    /// </summary>
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_TIMER_SKIP_TIMER_SKIP_HORSE_FRENZY = new ABVariableInt("PremiumCurrency.Earn.Puzzles.TimerSkipHorseFrenzy", 3, new int?(1), null);
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_TIMER_SKIP_TIMER_SKIP_MOVIEZ = new ABVariableInt("PremiumCurrency.Earn.Puzzles.TimerSkipMoviez", 4, new int?(1), null);
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_TIMER_SKIP_TIMER_SKIP_PAPLINKO = new ABVariableInt("PremiumCurrency.Earn.Puzzles.TimerSkipPaplinko", 4, new int?(1), null);
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_TIMER_SKIP_TIMER_SKIP_PRIZE_CLAW = new ABVariableInt("PremiumCurrency.Earn.Puzzles.TimerSkipPrizeClaw", 4, new int?(1), null);
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_TIMER_SKIP_TIMER_SKIP_PRIZE_CLAW_TWO = new ABVariableInt("PremiumCurrency.Earn.Puzzles.TimerSkipPrizeClawTwo", 4, new int?(1), null);
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_TIMER_SKIP_TIMER_SKIP_SONGZ = new ABVariableInt("PremiumCurrency.Earn.Puzzles.TimerSkipSongz", 4, new int?(1), null);
    /// <summary>
    /// Premium earned for notifications defaults to 1, with first nullable value 1.
    /// </summary>
    public static readonly ABVariableInt DOZER_DOLLAR_EARN_NOTIFICATIONS = new ABVariableInt("PremiumCurrency.Earn.MiscItem.Notifications", 1, new int?(1), null);
    /// <summary>
    /// The uncommon threshold and the reward amount take their defaults from named _DEFAULT values,
    /// so the initialisation-order rule for the multipliers applies to them as well; the rare
    /// threshold is the literal 900.
    /// </summary>
    public static readonly ABVariableInt TAPJOY_UNCOMMON_REWARD_THRESHOLD = new ABVariableInt("TapjoyUncommonRewardThreshold", TAPJOY_UNCOMMON_REWARD_THRESHOLD_DEFAULT, new int?(1), null);
    public static readonly ABVariableInt TAPJOY_RARE_REWARD_THRESHOLD = new ABVariableInt("TapjoyRareRewardThreshold", 900, new int?(1), null);
    public static readonly ABVariableInt TAPJOY_DOZER_DOLLAR_REWARD_AMOUNT = new ABVariableInt("TapjoyDozerDollarRewardAmount", TAPJOY_REWARD_AMOUNT_DEFAULT, new int?(1), null);
    /// <summary>
    /// Impulse save and spawn system types are strings, both defaulting to the lowercase word
    /// disabled. Code that compares them must match that exact text, since a capitalised variant is
    /// a different string.
    /// </summary>
    public static readonly ABVariableString IMPULSE_SAVE_SYSTEM_TYPE = new ABVariableString("ImpulseMechanics.ImpulseSaveSystemType", "disabled");
    public static readonly ABVariableString IMPULSE_SPAWN_SYSTEM_TYPE = new ABVariableString("ImpulseMechanics.ImpulseSpawnSystemType", "disabled");
    /// <summary>
    /// External and internal interstitial systems have separate switches, both true by default.
    /// </summary>
    public static readonly ABVariableBool INTERSTITIAL_EXTERNAL_ENABLED = new ABVariableBool("InterstitialValues.External.SystemEnabled", true);
    public static readonly ABVariableBool INTERSTITIAL_INTERNAL_ENABLED = new ABVariableBool("InterstitialValues.Internal.SystemEnabled", true);
    /// <summary>
    /// Internal interstitial cooldowns are strings holding two comma-separated integers, such as
    /// 28800,172800; in every default the first number is no larger than the second. A reader must
    /// split on the comma and parse both parts. The names after Internal, such as BonusMode,
    /// ChestPackOne and OfflineRegenBoost, are the same names listed in the *_INTERNAL_WATERFALL
    /// arrays.
    /// </summary>
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_BONUS_MODE_COOLDOWN = new ABVariableString("InterstitialValues.Internal.BonusModeCooldown", "28800,172800");
    /// <summary>
    /// ChestPackOne's pair, 3600,28800, has the smallest nonzero first value of these cooldown
    /// strings.
    /// </summary>
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_CHEST_PACK_ONE_COOLDOWN = new ABVariableString("InterstitialValues.Internal.ChestPackOneCooldown", "3600,28800");
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_DAILY_SWEEPSTAKES_COOLDOWN = new ABVariableString("InterstitialValues.Internal.DailySweepstakesPromoCooldown", "28800,172800");
    /// <summary>
    /// PuzzleSpawn and RarePrizeChest default to 0,0, with both parts zero.
    /// </summary>
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_PUZZLE_SPAWN_COOLDOWN = new ABVariableString("InterstitialValues.Internal.PuzzleSpawnCooldown", "0,0");
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_RARE_PRIZE_CHEST_COOLDOWN = new ABVariableString("InterstitialValues.Internal.RarePrizeChestCooldown", "0,0");
    /// <summary>
    /// ChestPackTwo's 14400,172800 shares its second value with BonusMode, DailySweepstakesPromo,
    /// OfflineRegenBoost and CraftingEventPromo.
    /// </summary>
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_CHEST_PACK_TWO_COOLDOWN = new ABVariableString("InterstitialValues.Internal.ChestPackTwoCooldown", "14400,172800");
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_OFFLINE_REGEN_BOOST_COOLDOWN = new ABVariableString("InterstitialValues.Internal.OfflineRegenBoostCooldown", "86400,172800");
    public static readonly ABVariableString INTERSTITIAL_INTERNAL_CRAFTING_EVENT_COOLDOWN = new ABVariableString("InterstitialValues.Internal.CraftingEventPromoCooldown", "28800,172800");
    /// <summary>
    /// Price-point system is off by default; its two display counts are 5 for paying and 3 for
    /// non-paying users, and neither sets a nullable value.
    /// </summary>
    public static readonly ABVariableBool INTERSTITIAL_INTERNAL_PRICE_POINT_ENABLED = new ABVariableBool("InterstitialValues.Internal.PricePointSystem.Enabled", false);
    public static readonly ABVariableInt INTERSTITIAL_INTERNAL_PRICE_POINT_COOL_DOWN_PAID_USER = new ABVariableInt("InterstitialValues.Internal.PricePointSystem.PayingDisplays", 5, null, null);
    public static readonly ABVariableInt INTERSTITIAL_INTERNAL_PRICE_POINT_COOL_DOWN_FREE_USER = new ABVariableInt("InterstitialValues.Internal.PricePointSystem.NonPayingDisplays", 3, null, null);
    /// <summary>
    /// Free-coins video ads default to false, the video ads reward defaults to 1 with no nullable
    /// values, and HIDE_REMOVE_ADS defaults to true.
    /// </summary>
    public static readonly ABVariableBool FREE_COINS_BUTTON_VIDEO_ADS_ENABLED = new ABVariableBool("FreeCoinsButtonVideoAds", false);
    public static readonly ABVariableInt DOZER_DOLLAR_VIDEO_ADS_REWARD = new ABVariableInt("DozerDollarVideoAdsReward", 1, null, null);
    public static readonly ABVariableBool HIDE_REMOVE_ADS = new ABVariableBool("HideRemoveAds", true);
    /// <summary>
    /// Global interstitial cooldown 1.5 and frequency-cap time 60 are floats; the cap limit is an
    /// int defaulting to -1. None of the three sets a nullable value.
    /// </summary>
    public static readonly ABVariableFloat GLOBAL_INTERSTITIAL_COOLDOWN = new ABVariableFloat("InterstitialGlobalCooldown", 1.5f, null, null);
    public static readonly ABVariableFloat GLOBAL_FREQUENCY_CAP_TIME = new ABVariableFloat("InterstitialGlobalFrequencyCapTime", 60f, null, null);
    /// <summary>
    /// The default -1 here is the same number used as the default FrequencyCap of most incentivized
    /// placements further down.
    /// </summary>
    public static readonly ABVariableInt GLOBAL_FREQUENCY_CAP_LIMIT = new ABVariableInt("InterstitialGlobalFrequencyCap", -1, null, null);
    /// <summary>
    /// Each interstitial placement (Launch, Idle, OutofCoins, SpecialCollect, PrizeTierComplete,
    /// ShopExit, Exit) repeats the same float settings: cooldown, new-user and updating-user
    /// cooldowns, their coin variants, and GlobalCoolDownEnabled and GlobalFrequencyCapEnabled,
    /// followed by an internal waterfall. Launch's cooldown, 60, is the largest of these.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_COOLDOWN = new ABVariableFloat("InterstitialValues.LaunchInterstitial.Cooldown", 60f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.LaunchInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.LaunchInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    /// <summary>
    /// Launch's coin variants default to 5 for both new and updating users, while its plain
    /// new-user and updating-user cooldowns are 0.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.LaunchInterstitial.NewUserCooldownCoins", 5f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.LaunchInterstitial.UpdatingUserCooldownCoins", 5f, null, null);
    /// <summary>
    /// These two *_ENABLED settings are ABVariableFloat, not ABVariableBool, with default 0.0f.
    /// Every placement declares them the same way, so a reader of any placement gets a float here.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.LaunchInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_LAUNCH_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.LaunchInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// Launch waterfall lists CraftingEventPromo then BonusMode in array order; both names also
    /// appear in the internal cooldown keys CraftingEventPromoCooldown and BonusModeCooldown.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_LAUNCH_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.LaunchInterstitial.InternalWaterfall", "CraftingEventPromo", "BonusMode");
    /// <summary>
    /// The idle placement is all zeros except for IdleDisplayTime, a setting no other placement
    /// has.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_COOLDOWN = new ABVariableFloat("InterstitialValues.IdleInterstitial.Cooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.IdleInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.IdleInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.IdleInterstitial.NewUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.IdleInterstitial.UpdatingUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.IdleInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.IdleInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// IdleDisplayTime defaults to 0.25 and is a float like the other idle settings.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_IDLE_DISPLAY_TIME = new ABVariableFloat("InterstitialValues.IdleInterstitial.IdleDisplayTime", 0.25f, null, null);
    /// <summary>
    /// Idle waterfall holds three names, SweepstakesPromo, CraftingEventPromo and ChestPackOne, the
    /// longest of the waterfalls; it is also the only one starting with SweepstakesPromo.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_IDLE_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.IdleInterstitial.InternalWaterfall", "SweepstakesPromo", "CraftingEventPromo", "ChestPackOne");
    /// <summary>
    /// Out-of-coins cooldown defaults to 15, and Launch is the only other placement with a nonzero
    /// cooldown.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_COOLDOWN = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.Cooldown", 15f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.NewUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.UpdatingUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_OUT_OF_COINS_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.OutofCoinsInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// CraftingEventPromo is the first entry of every waterfall except Idle and Exit; the
    /// out-of-coins waterfall lists it alone.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_OUT_OF_COINS_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.OutofCoinsInterstitial.InternalWaterfall", "CraftingEventPromo");
    /// <summary>
    /// Special-collect placement: all seven float settings default to 0.0f.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_COOLDOWN = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.Cooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.NewUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.UpdatingUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SPECIAL_COLLECT_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.SpecialCollectInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// Special-collect waterfall ends with PuzzleSpawn, whose internal cooldown string
    /// INTERSTITIAL_INTERNAL_PUZZLE_SPAWN_COOLDOWN defaults to 0,0.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_SPECIAL_COLLECT_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.SpecialCollectInterstitial.InternalWaterfall", "CraftingEventPromo", "PuzzleSpawn");
    /// <summary>
    /// Prize-tier-complete placement matches special-collect, with zeros throughout.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_COOLDOWN = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.Cooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.NewUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.UpdatingUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_PRIZE_TIER_COMPLETE_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.PrizeTierCompleteInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// This waterfall ends with RarePrizeChest, whose internal cooldown string also defaults to
    /// 0,0.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_PRIZE_TIER_COMPLETE_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.PrizeTierCompleteInterstitial.InternalWaterfall", "CraftingEventPromo", "RarePrizeChest");
    /// <summary>
    /// Shop-exit placement: all float settings default to zero.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_COOLDOWN = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.Cooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.NewUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.UpdatingUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_SHOP_EXIT_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.ShopExitInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// Shop-exit waterfall ends with ChestPackTwo, the only waterfall naming it; its internal
    /// cooldown default is 14400,172800.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_SHOP_EXIT_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.ShopExitInterstitial.InternalWaterfall", "CraftingEventPromo", "ChestPackTwo");
    /// <summary>
    /// Exit placement: all float settings default to zero.
    /// </summary>
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_COOLDOWN = new ABVariableFloat("InterstitialValues.ExitInterstitial.Cooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_NEW_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ExitInterstitial.NewUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_UPDATING_USER_COOLDOWN = new ABVariableFloat("InterstitialValues.ExitInterstitial.UpdatingUserCooldown", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_NEW_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ExitInterstitial.NewUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_UPDATING_USER_COOLDOWN_COINS = new ABVariableFloat("InterstitialValues.ExitInterstitial.UpdatingUserCooldownCoins", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_GLOBAL_COOLDOWN_ENABLED = new ABVariableFloat("InterstitialValues.ExitInterstitial.GlobalCoolDownEnabled", 0.0f, null, null);
    public static readonly ABVariableFloat INTERSTITIAL_EXIT_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableFloat("InterstitialValues.ExitInterstitial.GlobalFrequencyCapEnabled", 0.0f, null, null);
    /// <summary>
    /// Exit's single-entry waterfall names OfflineRegenBoost, whose internal cooldown 86400,172800
    /// has the largest first value among the internal cooldown strings.
    /// </summary>
    public static readonly ABVariableArrayString INTERSTITIAL_EXIT_INTERNAL_WATERFALL = new ABVariableArrayString("InterstitialValues.ExitInterstitial.InternalWaterfall", "OfflineRegenBoost");
    /// <summary>
    /// Each primary-currency shop tier has a value, a sale value, product and sale product IDs, and
    /// two discount product IDs. Sale values are exactly double: 50 to 100, 300 to 600, 750 to
    /// 1500. That matches SHOP_SALE_TEXT's 100% EXTRA, since 50 plus 100% of 50 is 100.
    /// </summary>
    public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_1_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier1.Value", 50, new int?(1), null);
    public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_1_SALE_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier1.SaleValue", 100, new int?(1), null);
    /// <summary>
    /// Product IDs are plain string defaults, so a mistyped ID still compiles.
    /// </summary>
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.ProductID", "currency.primary.variant.one");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_SALE_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.SaleProductID", "currency.primary.sale.one");
    /// <summary>
    /// Discount IDs contain d20 and d40, the same numbers shown in SHOP_DISCOUNT_1_OFFER_TEXT (20%
    /// OFF) and SHOP_DISCOUNT_2_OFFER_TEXT (40% OFF). Changing a percentage in one place leaves the
    /// other showing the old number.
    /// </summary>
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_DISCOUNT_1_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.Discount1ProductID", "currency.primary.d20.p0.8");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_1_DISCOUNT_2_ID = new ABVariableString("Shop.PrimaryCurrency.Tier1.Discount2ProductID", "currency.primary.d40.p0.6");
    /// <summary>
    /// Tier 2's value is six times tier 1's (300 / 50), and tier 3's is two and a half times tier
    /// 2's (750 / 300).
    /// </summary>
    public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_2_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier2.Value", 300, new int?(1), null);
    public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_2_SALE_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier2.SaleValue", 600, new int?(1), null);
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.ProductID", "currency.primary.variant.five");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_SALE_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.SaleProductID", "currency.primary.sale.five");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_DISCOUNT_1_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.Discount1ProductID", "currency.primary.d20.p4");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_2_DISCOUNT_2_ID = new ABVariableString("Shop.PrimaryCurrency.Tier2.Discount2ProductID", "currency.primary.d40.p3");
    /// <summary>
    /// Tier 3's sale value of 1500 is thirty times tier 1's base value of 50.
    /// </summary>
    public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_3_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier3.Value", 750, new int?(1), null);
    public static readonly ABVariableInt SHOP_PRIMARY_CURRENCY_TIER_3_SALE_VALUE = new ABVariableInt("Shop.PrimaryCurrency.Tier3.SaleValue", 1500, new int?(1), null);
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.ProductID", "currency.primary.variant.ten");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_SALE_PRODUCT_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.SaleProductID", "currency.primary.sale.ten");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_DISCOUNT_1_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.Discount1ProductID", "currency.primary.d20.p8");
    public static readonly ABVariableString SHOP_PRIMARY_CURRENCY_TIER_3_DISCOUNT_2_ID = new ABVariableString("Shop.PrimaryCurrency.Tier3.Discount2ProductID", "currency.primary.d40.p6");
    /// <summary>
    /// Premium tier values and sale values come from named _DEFAULT values rather than literals, so
    /// any ratio between them is set there; the initialisation-order rule described for the
    /// multipliers applies here too.
    /// </summary>
    public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_1_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier1.Value", PREMIUM_CURRENCY_TIER_1_VALUE_DEFAULT, new int?(1), null);
    public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_1_SALE_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier1.SaleValue", PREMIUM_CURRENCY_TIER_1_SALE_VALUE_DEFAULT, new int?(1), null);
    /// <summary>
    /// Premium product IDs end in one, two and three, where the primary ones end in one, five and
    /// ten.
    /// </summary>
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.ProductID", "currency.premium.variant.one");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_SALE_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.SaleProductID", "currency.premium.sale.one");
    /// <summary>
    /// Premium discount IDs again carry d20 and d40, and they share the same two discount offer
    /// texts as the primary tiers, since no premium-specific text exists.
    /// </summary>
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_DISCOUNT_1_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.Discount1ProductID", "currency.premium.d20.p1.6");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_1_DISCOUNT_2_ID = new ABVariableString("Shop.PremiumCurrency.Tier1.Discount2ProductID", "currency.premium.d40.p1.2");
    public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_2_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier2.Value", PREMIUM_CURRENCY_TIER_2_VALUE_DEFAULT, new int?(1), null);
    public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_2_SALE_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier2.SaleValue", PREMIUM_CURRENCY_TIER_2_SALE_VALUE_DEFAULT, new int?(1), null);
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.ProductID", "currency.premium.variant.two");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_SALE_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.SaleProductID", "currency.premium.sale.two");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_DISCOUNT_1_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.Discount1ProductID", "currency.premium.d20.p8");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_2_DISCOUNT_2_ID = new ABVariableString("Shop.PremiumCurrency.Tier2.Discount2ProductID", "currency.premium.d40.p6");
    public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_3_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier3.Value", PREMIUM_CURRENCY_TIER_3_VALUE_DEFAULT, new int?(1), null);
    public static readonly ABVariableInt SHOP_PREMIUM_CURRENCY_TIER_3_SALE_VALUE = new ABVariableInt("Shop.PremiumCurrency.Tier3.SaleValue", PREMIUM_CURRENCY_TIER_3_SALE_VALUE_DEFAULT, new int?(1), null);
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.ProductID", "currency.premium.variant.three");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_SALE_PRODUCT_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.SaleProductID", "currency.premium.sale.three");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_DISCOUNT_1_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.Discount1ProductID", "currency.premium.d20.p16");
    public static readonly ABVariableString SHOP_PREMIUM_CURRENCY_TIER_3_DISCOUNT_2_ID = new ABVariableString("Shop.PremiumCurrency.Tier3.Discount2ProductID", "currency.premium.d40.p12");
    /// <summary>
    /// Themed sale theme is an int defaulting to 10 with no nullable values;
    /// SEASONAL_CONTENT_DETAILS_THEME also defaults to 10 but gives 1 and 12 around it.
    /// </summary>
    public static readonly ABVariableInt THEMED_SALES_THEME = new ABVariableInt("Shop.ThemedSales.Details.Theme", 10, null, null);
    /// <summary>
    /// Start and end are date-time strings in year-month-dayThour:minute:second form with no
    /// time-zone suffix, so the zone they are read in is decided by whatever parses them.
    /// </summary>
    public static readonly ABVariableString THEMED_SALES_START_DATE = new ABVariableString("Shop.ThemedSales.Details.StartDate", "2017-10-27T18:00:00");
    public static readonly ABVariableString THEMED_SALES_END_DATE = new ABVariableString("Shop.ThemedSales.Details.EndDate", "2017-11-02T01:00:00");
    /// <summary>
    /// Shop offer texts are display strings; the percentages inside them are text only and feed no
    /// number in this declaration.
    /// </summary>
    public static readonly ABVariableString SHOP_SALE_TEXT = new ABVariableString("Shop.ShopLayout.SaleText", "100% EXTRA");
    public static readonly ABVariableString SHOP_DISCOUNT_1_OFFER_TEXT = new ABVariableString("Shop.ShopLayout.Discount1OfferText", "20% OFF");
    public static readonly ABVariableString SHOP_DISCOUNT_2_OFFER_TEXT = new ABVariableString("Shop.ShopLayout.Discount2OfferText", "40% OFF");
    /// <summary>
    /// Life-cycle event: off by default, unlocking at level 3, with active duration 120 and claim
    /// duration 48, all three ints with first nullable value 1. Added together, 120 + 48 = 168 in
    /// the same unit.
    /// </summary>
    public static readonly ABVariableBool LIFE_CYCLE_EVENT_ENABLED = new ABVariableBool("LifeCycleEventContent.Enabled", false);
    public static readonly ABVariableInt LIFE_CYCLE_EVENT_UNLOCK = new ABVariableInt("LifeCycleEventContent.UnlockLevel", 3, new int?(1), null);
    public static readonly ABVariableInt LIFE_CYCLE_EVENT_ACTIVE_DURATION = new ABVariableInt("LifeCycleEventContent.ActiveDuration", 120, new int?(1), null);
    public static readonly ABVariableInt LIFE_CYCLE_EVENT_CLAIM_DURATION = new ABVariableInt("LifeCycleEventContent.ClaimDuration", 48, new int?(1), null);
    /// <summary>
    /// Seasonal content is on by default and unlocks at level 7.
    /// </summary>
    public static readonly ABVariableBool SEASONAL_CONTENT_ENABLED = new ABVariableBool("SeasonalContent.Enabled", true);
    public static readonly ABVariableInt SEASONAL_CONTENT_UNLOCK_LEVEL = new ABVariableInt("SeasonalContent.UnlockLevel", 7, new int?(1), null);
    /// <summary>
    /// Theme default 10 sits between its two nullable values 1 and 12; it is one of the few
    /// settings here with both nullable values set.
    /// </summary>
    public static readonly ABVariableInt SEASONAL_CONTENT_DETAILS_THEME = new ABVariableInt("SeasonalContent.Details.Theme", 10, new int?(1), new int?(12));
    /// <summary>
    /// Preview start, start, end and claim end are four date strings in the same format, and each
    /// default falls before the next in that order.
    /// </summary>
    public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_PREVIEW_START_DATE = new ABVariableString("SeasonalContent.Details.PreviewStartDate", "2017-10-23T18:00:00");
    public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_START_DATE = new ABVariableString("SeasonalContent.Details.StartDate", "2017-10-26T18:00:00");
    public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_END_DATE = new ABVariableString("SeasonalContent.Details.EndDate", "2017-11-06T01:00:00");
    public static readonly ABVariableString SEASONAL_CONTENT_DETAILS_CLAIM_END_DATE = new ABVariableString("SeasonalContent.Details.ClaimEndDate", "2017-11-09T01:00:00");
    /// <summary>
    /// Drop-transform chance 0.3 and limit 100, then a post-limit chance of 0.2, which is
    /// two-thirds of the first chance.
    /// </summary>
    public static readonly ABVariableFloat SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_CHANCE = new ABVariableFloat("SeasonalContent.Details.Gameplay.DropTransformChance", 0.3f, null, null);
    public static readonly ABVariableInt SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_LIMIT = new ABVariableInt("SeasonalContent.Details.Gameplay.DropTransformLimit", 100, null, null);
    public static readonly ABVariableFloat SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_POST_LIMIT_CHANCE = new ABVariableFloat("SeasonalContent.Details.Gameplay.DropTransformPostLimitChance", 0.2f, null, null);
    /// <summary>
    /// Purchase spawn premium cost has base 10 and increment 5, a reset time of 18 hours per the
    /// field name, and VideoCost false. Stepping up once per purchase from the base gives 10, 15,
    /// 20, so the third step reaches 20.
    /// </summary>
    public static readonly ABVariableInt SEASONAL_CONTENT_PURCHASE_PREMIUM_COST_BASE = new ABVariableInt("SeasonalContent.PurchaseSpawn.PremiumCost", 10, new int?(1), null);
    public static readonly ABVariableInt SEASONAL_CONTENT_PURCHASE_INCREMENT = new ABVariableInt("SeasonalContent.PurchaseSpawn.Increment", 5, new int?(1), null);
    public static readonly ABVariableInt SEASONAL_CONTENT_PURCHASE_RESET_TIME_IN_HOURS = new ABVariableInt("SeasonalContent.PurchaseSpawn.ResetTimeInHours", 18, new int?(1), null);
    public static readonly ABVariableBool SEASONAL_CONTENT_PURCHASE_VIDEO_COST = new ABVariableBool("SeasonalContent.PurchaseSpawn.VideoCost", false);
    /// <summary>
    /// Reward hunt replay costs 5 premium, and its video-cost bool defaults to false like
    /// SEASONAL_CONTENT_PURCHASE_VIDEO_COST.
    /// </summary>
    public static readonly ABVariableInt SEASONAL_CONTENT_REWARD_HUNT_REPLAY_PREMIUM_CURRENCY_COST = new ABVariableInt("SeasonalContent.RewardHunt.Replay.PremiumCost", 5, new int?(1), null);
    public static readonly ABVariableBool SEASONAL_CONTENT_REWARD_HUNT_REPLAY_VIDEO_COST = new ABVariableBool("SeasonalContent.RewardHunt.Replay.VideoCost", false);
    /// <summary>
    /// Onboarding cycle cooldown is a float of 20 hours per its key; group packs default to off.
    /// </summary>
    public static readonly ABVariableFloat ONBOARDING_CYCLE_COOLDOWN = new ABVariableFloat("StarterPackSystem.OnBoardingCycleCooldownHours", 20f, null, null);
    public static readonly ABVariableBool GROUPPACKS_ENABLED = new ABVariableBool("StarterPackSystem.GroupPacks.Enabled", false);
    /// <summary>
    /// Private product-ID defaults used by the pack wrappers below. They are declared above those
    /// wrappers because static field initialisers run in textual order; moving one below its user
    /// would hand that wrapper null instead of the string.
    /// </summary>
    private static readonly string DEFAULT_SALE_PACK_PRODUCT_ID_DEFAULT = "offer.sale.pack.one";
    private static readonly string STARTER_PACK_01_PRODUCT_ID_DEFAULT = "offer.starter.pack.five";
    private static readonly string STARTER_PACK_02_PRODUCT_ID_DEFAULT = "offer.starter.pack.six";
    private static readonly string VALUE_PACK_01_PRODUCT_ID_DEFAULT = "offer.value.pack.one";
    private static readonly string WEEKEND_PACK_01_PRODUCT_ID_DEFAULT = "offer.value.pack.four";
    private static readonly string WEEKEND_PACK_02_PRODUCT_ID_DEFAULT = "offer.value.pack.three";
    private static readonly string INVENTORY_PACK_01_PRODUCT_ID_DEFAULT = "offer.value.pack.two";
    /// <summary>
    /// Some decoy defaults share a value: the default sale pack and life-cycle event pack decoys
    /// are the same string, and so are the starter pack 02 and 03 decoys. They are separate fields,
    /// so changing one leaves the other as it is.
    /// </summary>
    private static readonly string DEFAULT_SALE_PACK_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.eight";
    private static readonly string SEASONAL_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.70";
    private static readonly string LIFE_CYCLE_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.eight";
    private static readonly string STARTER_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.10";
    private static readonly string STARTER_PACK_02_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.five";
    private static readonly string VALUE_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.25";
    private static readonly string WEEKEND_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.one";
    private static readonly string WEEKEND_PACK_02_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.four";
    private static readonly string INVENTORY_PACK_01_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.5";
    private static readonly string SEASONAL_EVENT_PACK_PRODUCT_ID_DEFAULT = "offer.sale.pack.p20";
    private static readonly string SEASONAL_EVENT_PACK_2_PRODUCT_ID_DEFAULT = "offer.sale.pack.p10";
    private static readonly string LIFE_CYCLE_EVENT_PACK_PRODUCT_ID_DEFAULT = "offer.event.pack.p10";
    private static readonly string STARTER_PACK_03_PRODUCT_ID_DEFAULT = "offer.starter.pack.seven";
    private static readonly string STARTER_PACK_03_DECOY_PRODUCT_ID_DEFAULT = "offer.decoy.five";
    /// <summary>
    /// Each pack block pairs a ProductID and DecoyProductID, taken from the private defaults, with
    /// primary, premium and secondary currency amounts and an OfferValue percentage string; most
    /// blocks also carry OfferText EXTRA. Default sale pack: 1000 primary, 100 premium, 250
    /// secondary, offer value 200%.
    /// </summary>
    public static readonly ABVariableString DEFAULT_SALE_PACK_PRODUCT_ID = new ABVariableString("StarterPackSystem.DefaultSalePack.ProductID", ABVariables.DEFAULT_SALE_PACK_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt DEFAULT_SALE_PACK_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.DefaultSalePack.PrimaryCurrency", 1000, null, null);
    public static readonly ABVariableInt DEFAULT_SALE_PACK_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.DefaultSalePack.PremiumCurrency", 100, null, null);
    public static readonly ABVariableInt DEFAULT_SALE_PACK_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.DefaultSalePack.SecondaryCurrency", 250, null, null);
    public static readonly ABVariableString DEFAULT_SALE_PACK_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.DefaultSalePack.DecoyProductID", ABVariables.DEFAULT_SALE_PACK_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString DEFAULT_SALE_PACK_OFFER_VALUE = new ABVariableString("StarterPackSystem.DefaultSalePack.OfferValue", "200%");
    public static readonly ABVariableString DEFAULT_SALE_PACK_OFFER_TEXT = new ABVariableString("StarterPackSystem.DefaultSalePack.OfferText", "EXTRA");
    /// <summary>
    /// Seasonal event pack doubles every default sale pack amount: 2000, 200 and 500 against 1000,
    /// 100 and 250, with offer value 250%.
    /// </summary>
    public static readonly ABVariableString SEASONAL_EVENT_PACK_PRODUCT_ID = new ABVariableString("StarterPackSystem.SeasonalEventPack.ProductID", ABVariables.SEASONAL_EVENT_PACK_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt SEASONAL_EVENT_PACK_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack.PrimaryCurrency", 2000, null, null);
    public static readonly ABVariableInt SEASONAL_EVENT_PACK_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack.PremiumCurrency", 200, null, null);
    public static readonly ABVariableInt SEASONAL_EVENT_PACK_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack.SecondaryCurrency", 500, null, null);
    public static readonly ABVariableString SEASONAL_EVENT_PACK_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.SeasonalEventPack.DecoyProductID", ABVariables.SEASONAL_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString SEASONAL_EVENT_PACK_OFFER_VALUE = new ABVariableString("StarterPackSystem.SeasonalEventPack.OfferValue", "250%");
    /// <summary>
    /// Start and end strings; SEASONAL_EVENT_PACK_2 repeats these two defaults character for
    /// character.
    /// </summary>
    public static readonly ABVariableString SEASONAL_EVENT_PACK_START_DATE = new ABVariableString("StarterPackSystem.SeasonalEventPack.StartDate", "2017-11-2T18:00:00");
    public static readonly ABVariableString SEASONAL_EVENT_PACK_END_DATE = new ABVariableString("StarterPackSystem.SeasonalEventPack.EndDate", "2017-11-6T1:00:00");
    /// <summary>
    /// The second seasonal pack gives no primary currency (0), 200 premium and 2000 secondary, with
    /// offer value 300%, the highest secondary amount of any pack here.
    /// </summary>
    public static readonly ABVariableString SEASONAL_EVENT_PACK_2_PRODUCT_ID = new ABVariableString("StarterPackSystem.SeasonalEventPack2.ProductID", ABVariables.SEASONAL_EVENT_PACK_2_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt SEASONAL_EVENT_PACK_2_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack2.PrimaryCurrency", 0, null, null);
    public static readonly ABVariableInt SEASONAL_EVENT_PACK_2_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack2.PremiumCurrency", 200, null, null);
    public static readonly ABVariableInt SEASONAL_EVENT_PACK_2_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.SeasonalEventPack2.SecondaryCurrency", 2000, null, null);
    public static readonly ABVariableString SEASONAL_EVENT_PACK_2_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.SeasonalEventPack2.DecoyProductID", ABVariables.WEEKEND_PACK_02_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString SEASONAL_EVENT_PACK_2_OFFER_VALUE = new ABVariableString("StarterPackSystem.SeasonalEventPack2.OfferValue", "300%");
    public static readonly ABVariableString SEASONAL_EVENT_PACK_2_START_DATE = new ABVariableString("StarterPackSystem.SeasonalEventPack2.StartDate", "2017-11-2T18:00:00");
    public static readonly ABVariableString SEASONAL_EVENT_PACK_2_END_DATE = new ABVariableString("StarterPackSystem.SeasonalEventPack2.EndDate", "2017-11-6T1:00:00");
    /// <summary>
    /// Life-cycle event pack: 1000 primary, 100 premium, 100 secondary, offer value 200%. Like both
    /// seasonal event packs, it has no OfferText setting.
    /// </summary>
    public static readonly ABVariableString LIFE_CYCLE_EVENT_PACK_PRODUCT_ID = new ABVariableString("StarterPackSystem.LifeCycleEventPack.ProductID", ABVariables.LIFE_CYCLE_EVENT_PACK_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt LIFE_CYCLE_EVENT_PACK_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.LifeCycleEventPack.PrimaryCurrency", 1000, null, null);
    public static readonly ABVariableInt LIFE_CYCLE_EVENT_PACK_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.LifeCycleEventPack.PremiumCurrency", 100, null, null);
    public static readonly ABVariableInt LIFE_CYCLE_EVENT_PACK_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.LifeCycleEventPack.SecondaryCurrency", 100, null, null);
    public static readonly ABVariableString LIFE_CYCLE_EVENT_PACK_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.LifeCycleEventPack.DecoyProductID", ABVariables.LIFE_CYCLE_EVENT_PACK_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString LIFE_CYCLE_EVENT_PACK_OFFER_VALUE = new ABVariableString("StarterPackSystem.LifeCycleEventPack.OfferValue", "200%");
    /// <summary>
    /// Starter pack 01 is the only pack with requirement settings, 350 coin drops and an idle time
    /// of 3 stored as a float, alongside a duration of 72 hours.
    /// </summary>
    public static readonly ABVariableString STARTER_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack01.ProductID", ABVariables.STARTER_PACK_01_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt STARTER_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack01.PrimaryCurrency", 350, null, null);
    public static readonly ABVariableInt STARTER_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack01.PremiumCurrency", 30, null, null);
    public static readonly ABVariableInt STARTER_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack01.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString STARTER_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack01.DecoyProductID", ABVariables.STARTER_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString STARTER_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.StarterPack01.OfferValue", "100%");
    public static readonly ABVariableString STARTER_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.StarterPack01.OfferText", "EXTRA");
    public static readonly ABVariableFloat STARTER_PACK_01_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.StarterPack01.DurationHours", 72f, null, null);
    public static readonly ABVariableInt STARTER_PACK_01_REQUIREMENT_COIN_DROPS = new ABVariableInt("StarterPackSystem.StarterPack01.RequirementCoinDrops", 350, null, null);
    public static readonly ABVariableFloat STARTER_PACK_01_REQUIREMENT_IDLE_TIME = new ABVariableFloat("StarterPackSystem.StarterPack01.RequirementIdleTime", 3f, null, null);
    /// <summary>
    /// Starter packs 02 and 03 both give 250 primary; 03 gives 30 premium against 02's 25 and shows
    /// 300% against 150%. All three starter packs last 72 hours and give 0 secondary.
    /// </summary>
    public static readonly ABVariableString STARTER_PACK_02_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack02.ProductID", ABVariables.STARTER_PACK_02_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt STARTER_PACK_02_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack02.PrimaryCurrency", 250, null, null);
    public static readonly ABVariableInt STARTER_PACK_02_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack02.PremiumCurrency", 25, null, null);
    public static readonly ABVariableInt STARTER_PACK_02_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack02.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString STARTER_PACK_02_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack02.DecoyProductID", ABVariables.STARTER_PACK_02_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString STARTER_PACK_02_OFFER_VALUE = new ABVariableString("StarterPackSystem.StarterPack02.OfferValue", "150%");
    public static readonly ABVariableString STARTER_PACK_02_OFFER_TEXT = new ABVariableString("StarterPackSystem.StarterPack02.OfferText", "EXTRA");
    public static readonly ABVariableFloat STARTER_PACK_02_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.StarterPack02.DurationHours", 72f, null, null);
    public static readonly ABVariableString STARTER_PACK_03_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack03.ProductID", ABVariables.STARTER_PACK_03_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableInt STARTER_PACK_03_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack03.PrimaryCurrency", 250, null, null);
    public static readonly ABVariableInt STARTER_PACK_03_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack03.PremiumCurrency", 30, null, null);
    public static readonly ABVariableInt STARTER_PACK_03_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.StarterPack03.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString STARTER_PACK_03_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.StarterPack03.DecoyProductID", ABVariables.STARTER_PACK_03_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString STARTER_PACK_03_OFFER_VALUE = new ABVariableString("StarterPackSystem.StarterPack03.OfferValue", "300%");
    public static readonly ABVariableString STARTER_PACK_03_OFFER_TEXT = new ABVariableString("StarterPackSystem.StarterPack03.OfferText", "EXTRA");
    public static readonly ABVariableFloat STARTER_PACK_03_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.StarterPack03.DurationHours", 72f, null, null);
    /// <summary>
    /// Value pack 01: 1000 primary, 50 premium, 0 secondary, 150%, 72 hours. Here the amounts come
    /// before the ProductID, which matters only for initialisation order, and both IDs read private
    /// defaults declared above.
    /// </summary>
    public static readonly ABVariableInt VALUE_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.ValuePack01.PrimaryCurrency", 1000, null, null);
    public static readonly ABVariableInt VALUE_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.ValuePack01.PremiumCurrency", 50, null, null);
    public static readonly ABVariableInt VALUE_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.ValuePack01.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString VALUE_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.ValuePack01.ProductID", ABVariables.VALUE_PACK_01_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString VALUE_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.ValuePack01.DecoyProductID", ABVariables.VALUE_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString VALUE_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.ValuePack01.OfferValue", "150%");
    public static readonly ABVariableString VALUE_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.ValuePack01.OfferText", "EXTRA");
    public static readonly ABVariableFloat VALUE_PACK_01_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.ValuePack01.DurationHours", 72f, null, null);
    /// <summary>
    /// Weekend packs have an Enabled bool, false by default, and no duration. Pack 02 doubles pack
    /// 01's primary and premium, 1500 and 100 against 750 and 50, and shows 170% against 100%.
    /// </summary>
    public static readonly ABVariableInt WEEKEND_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack01.PrimaryCurrency", 750, null, null);
    public static readonly ABVariableInt WEEKEND_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack01.PremiumCurrency", 50, null, null);
    public static readonly ABVariableInt WEEKEND_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack01.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString WEEKEND_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack01.ProductID", ABVariables.WEEKEND_PACK_01_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString WEEKEND_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack01.DecoyProductID", ABVariables.WEEKEND_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString WEEKEND_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.WeekendPack01.OfferValue", "100%");
    public static readonly ABVariableString WEEKEND_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.WeekendPack01.OfferText", "EXTRA");
    public static readonly ABVariableBool WEEKEND_PACK_01_ENABLED = new ABVariableBool("StarterPackSystem.WeekendPack01.Enabled", false);
    public static readonly ABVariableInt WEEKEND_PACK_02_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack02.PrimaryCurrency", 1500, null, null);
    public static readonly ABVariableInt WEEKEND_PACK_02_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack02.PremiumCurrency", 100, null, null);
    public static readonly ABVariableInt WEEKEND_PACK_02_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.WeekendPack02.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString WEEKEND_PACK_02_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack02.ProductID", ABVariables.WEEKEND_PACK_02_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString WEEKEND_PACK_02_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.WeekendPack02.DecoyProductID", ABVariables.WEEKEND_PACK_02_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString WEEKEND_PACK_02_OFFER_VALUE = new ABVariableString("StarterPackSystem.WeekendPack02.OfferValue", "170%");
    public static readonly ABVariableString WEEKEND_PACK_02_OFFER_TEXT = new ABVariableString("StarterPackSystem.WeekendPack02.OfferText", "EXTRA");
    public static readonly ABVariableBool WEEKEND_PACK_02_ENABLED = new ABVariableBool("StarterPackSystem.WeekendPack02.Enabled", false);
    /// <summary>
    /// Inventory pack 01 has the smallest amounts of any pack, 150 primary and 20 premium, with
    /// offer value 70%, a duration of 1 hour and Enabled false.
    /// </summary>
    public static readonly ABVariableInt INVENTORY_PACK_01_PRIMARY_CURRENCY = new ABVariableInt("StarterPackSystem.InventoryPack01.PrimaryCurrency", 150, null, null);
    public static readonly ABVariableInt INVENTORY_PACK_01_PREMIUM_CURRENCY = new ABVariableInt("StarterPackSystem.InventoryPack01.PremiumCurrency", 20, null, null);
    public static readonly ABVariableInt INVENTORY_PACK_01_SECONDARY_CURRENCY = new ABVariableInt("StarterPackSystem.InventoryPack01.SecondaryCurrency", 0, null, null);
    public static readonly ABVariableString INVENTORY_PACK_01_PRODUCT_ID = new ABVariableString("StarterPackSystem.InventoryPack01.ProductID", ABVariables.INVENTORY_PACK_01_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString INVENTORY_PACK_01_DECOY_PRODUCT_ID = new ABVariableString("StarterPackSystem.InventoryPack01.DecoyProductID", ABVariables.INVENTORY_PACK_01_DECOY_PRODUCT_ID_DEFAULT);
    public static readonly ABVariableString INVENTORY_PACK_01_OFFER_VALUE = new ABVariableString("StarterPackSystem.InventoryPack01.OfferValue", "70%");
    public static readonly ABVariableString INVENTORY_PACK_01_OFFER_TEXT = new ABVariableString("StarterPackSystem.InventoryPack01.OfferText", "EXTRA");
    public static readonly ABVariableFloat INVENTORY_PACK_01_DURATION_HOURS = new ABVariableFloat("StarterPackSystem.InventoryPack01.DurationHours", 1f, null, null);
    public static readonly ABVariableBool INVENTORY_PACK_01_ENABLED = new ABVariableBool("StarterPackSystem.InventoryPack01.Enabled", false);
    /// <summary>
    /// Offer-wall highlight thresholds are 10 for free coins and -1 for free premium currency; both
    /// unlock levels default to 1 and both tutorial toggles to false.
    /// </summary>
    public static readonly ABVariableInt FREE_COINS_HIGHLIGHT_THRESHOLD = new ABVariableInt("Offerwall.FreeCoinsHighlightThreshold", 10, null, null);
    public static readonly ABVariableInt FREE_PREMIUM_CURRENCY_HIGHLIGHT_THRESHOLD = new ABVariableInt("Offerwall.FreePremiumCurrencyHighlightThreshold", -1, null, null);
    public static readonly ABVariableBool OFFERWALL_TUTORIAL_ENABLED = new ABVariableBool("Offerwall.Tutorial.Enabled", false);
    public static readonly ABVariableBool OFFERWALL_TUTORIAL_FAKE_ENABLED = new ABVariableBool("Offerwall.Tutorial.FakeEnabled", false);
    public static readonly ABVariableInt PRIMARY_OFFERWALL_UNLOCK_LEVEL = new ABVariableInt("Offerwall.FreePrimaryUnlockLevel", 1, null, null);
    public static readonly ABVariableInt PREMIUM_OFFERWALL_UNLOCK_LEVEL = new ABVariableInt("Offerwall.FreePremiumUnlockLevel", 1, null, null);
    /// <summary>
    /// Boost sale is off by default and has start and end date strings; SalePercentage is 0.5 with
    /// first nullable value 0f.
    /// </summary>
    public static readonly ABVariableBool BOOST_SALE_ENABLED = new ABVariableBool("BoostDialogSystem.SaleEnabled", false);
    public static readonly ABVariableString BOOST_SALE_START_DATE = new ABVariableString("BoostDialogSystem.SaleDuration.StartDate", "2016-09-01T00:00:00");
    public static readonly ABVariableString BOOST_SALE_END_DATE = new ABVariableString("BoostDialogSystem.SaleDuration.EndDate", "2016-09-30T23:59:59");
    public static readonly ABVariableFloat BOOST_SALE_PERCENTAGE_VALUE = new ABVariableFloat("BoostDialogSystem.SalePercentage", 0.5f, new float?(0.0f), null);
    /// <summary>
    /// Incentivized onboarding is off, with both not-enough-currency offer limits at 0.
    /// </summary>
    public static readonly ABVariableBool INCENT_VIDEO_ONBOARDING_ENABLED = new ABVariableBool("IncentivizedValues.Onboarding.Enabled", false);
    public static readonly ABVariableInt INCENT_VIDEO_ONBOARDING_NOT_ENOUGH_PRIMARY_CURRENCY_OFFER_LIMIT = new ABVariableInt("IncentivizedValues.Onboarding.NECPrimaryLimit", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_ONBOARDING_NOT_ENOUGH_PREMIUM_CURRENCY_OFFER_LIMIT = new ABVariableInt("IncentivizedValues.Onboarding.NECPremiumLimit", 0, null, null);
    /// <summary>
    /// Global incentivized video settings: cooldown 7200 (first nullable value 0), frequency cap 3
    /// (first nullable value 1) and reset 86400. Since 86400 / 7200 = 12, the reset period spans
    /// twelve cooldowns.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_GLOBAL_COOLDOWN = new ABVariableInt("IncentivizedValues.Global.Cooldown", 7200, new int?(0), null);
    public static readonly ABVariableInt INCENT_VIDEO_GLOBAL_FREQUENCY_CAP = new ABVariableInt("IncentivizedValues.Global.FrequencyCap", 3, new int?(1), null);
    public static readonly ABVariableInt INCENT_VIDEO_GLOBAL_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.Global.FrequencyCapResetTime", 86400, new int?(1), null);
    /// <summary>
    /// Each incentivized placement from here on repeats six settings: Cooldown, FrequencyCap,
    /// FrequencyCapResetTime, GlobalFrequencyCapEnabled, GlobalCoolDownEnabled and Enabled. The
    /// usual defaults are 0, -1, 86400, true, false and true, and none of the cooldown, cap or
    /// reset ints sets a nullable value.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_WELCOME_BACK_COOLDOWN = new ABVariableInt("IncentivizedValues.WelcomeBack.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_WELCOME_BACK_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.WelcomeBack.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_WELCOME_BACK_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.WelcomeBack.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_WELCOME_BACK_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.WelcomeBack.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_WELCOME_BACK_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.WelcomeBack.GlobalCoolDownEnabled", false);
    /// <summary>
    /// The field says TOAST_ENABLED while the key ends in Enabled, so a search by one name does not
    /// find the other.
    /// </summary>
    public static readonly ABVariableBool INCENT_VIDEO_WELCOME_BACK_TOAST_ENABLED = new ABVariableBool("IncentivizedValues.WelcomeBack.Enabled", true);
    /// <summary>
    /// Not-enough-currency placement has the same six defaults as WelcomeBack.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_NOT_ENOUGH_CURRENCY_COOLDOWN = new ABVariableInt("IncentivizedValues.NotEnoughCurrency.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_NOT_ENOUGH_CURRENCY_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.NotEnoughCurrency.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_NOT_ENOUGH_CURRENCY_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.NotEnoughCurrency.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_NOT_ENOUGH_CURRENCY_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.NotEnoughCurrency.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_NOT_ENOUGH_CURRENCY_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.NotEnoughCurrency.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_NOT_ENOUGH_CURRENCY_TOAST_ENABLED = new ABVariableBool("IncentivizedValues.NotEnoughCurrency.Enabled", true);
    /// <summary>
    /// Crafting, MysteryBox, BonusDialog, SpinWheel and Toast placements each repeat the
    /// WelcomeBack defaults exactly: 0, -1, 86400, true, false, true.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_CRAFTING_COOLDOWN = new ABVariableInt("IncentivizedValues.Crafting.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_CRAFTING_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.Crafting.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_CRAFTING_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.Crafting.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_CRAFTING_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.Crafting.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_CRAFTING_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.Crafting.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_CRAFTING_ENABLED = new ABVariableBool("IncentivizedValues.Crafting.Enabled", true);
    public static readonly ABVariableInt INCENT_VIDEO_MYSTERY_BOX_COOLDOWN = new ABVariableInt("IncentivizedValues.MysteryBox.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_MYSTERY_BOX_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.MysteryBox.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_MYSTERY_BOX_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.MysteryBox.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_MYSTERY_BOX_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.MysteryBox.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_MYSTERY_BOX_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.MysteryBox.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_MYSTERY_BOX_ENABLED = new ABVariableBool("IncentivizedValues.MysteryBox.Enabled", true);
    public static readonly ABVariableInt INCENT_VIDEO_BONUS_DIALOG_COOLDOWN = new ABVariableInt("IncentivizedValues.BonusDialog.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_BONUS_DIALOG_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.BonusDialog.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_BONUS_DIALOG_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.BonusDialog.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_BONUS_DIALOG_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.BonusDialog.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_BONUS_DIALOG_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.BonusDialog.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_BONUS_DIALOG_ENABLED = new ABVariableBool("IncentivizedValues.BonusDialog.Enabled", true);
    public static readonly ABVariableInt INCENT_VIDEO_SPIN_WHEEL_COOLDOWN = new ABVariableInt("IncentivizedValues.SpinWheel.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_SPIN_WHEEL_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.SpinWheel.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_SPIN_WHEEL_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.SpinWheel.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_SPIN_WHEEL_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.SpinWheel.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_SPIN_WHEEL_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.SpinWheel.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_SPIN_WHEEL_ENABLED = new ABVariableBool("IncentivizedValues.SpinWheel.Enabled", true);
    public static readonly ABVariableInt INCENT_VIDEO_TOAST_COOLDOWN = new ABVariableInt("IncentivizedValues.Toast.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_TOAST_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.Toast.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_TOAST_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.Toast.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_TOAST_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.Toast.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_TOAST_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.Toast.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_TOAST_ENABLED = new ABVariableBool("IncentivizedValues.Toast.Enabled", true);
    /// <summary>
    /// FreePremium and FreePrimary differ from the earlier placements in two ways: Enabled defaults
    /// to false, and each adds a reward amount, 1 premium and 5 primary, with first nullable value
    /// 1.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_PREMIUM_COOLDOWN = new ABVariableInt("IncentivizedValues.FreePremium.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_PREMIUM_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.FreePremium.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_PREMIUM_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.FreePremium.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_PREMIUM_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.FreePremium.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_PREMIUM_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.FreePremium.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_PREMIUM_ENABLED = new ABVariableBool("IncentivizedValues.FreePremium.Enabled", false);
    public static readonly ABVariableInt INCENT_VIDEO_PREMIUM_REWARD_AMOUNT = new ABVariableInt("IncentivizedValues.FreePremium.FreePremiumRewardAmount", 1, new int?(1), null);
    public static readonly ABVariableInt INCENT_VIDEO_PRIMARY_COOLDOWN = new ABVariableInt("IncentivizedValues.FreePrimary.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_PRIMARY_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.FreePrimary.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_PRIMARY_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.FreePrimary.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_PRIMARY_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.FreePrimary.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_PRIMARY_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.FreePrimary.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_PRIMARY_ENABLED = new ABVariableBool("IncentivizedValues.FreePrimary.Enabled", false);
    public static readonly ABVariableInt INCENT_VIDEO_PRIMARY_REWARD_AMOUNT = new ABVariableInt("IncentivizedValues.FreePrimary.FreePrimaryRewardAmount", 5, new int?(1), null);
    /// <summary>
    /// Seasonal prize spawn is the only placement whose FrequencyCap defaults to a positive count,
    /// 1; its reset, 64800, is three-quarters of the usual 86400.
    /// </summary>
    public static readonly ABVariableInt INCENT_SEASONAL_PRIZE_COOLDOWN = new ABVariableInt("IncentivizedValues.SeasonalContent.SeasonalPrizeSpawn.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_SEASONAL_PRIZE_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.SeasonalContent.SeasonalPrizeSpawn.FrequencyCap", 1, null, null);
    public static readonly ABVariableInt INCENT_SEASONAL_PRIZE_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.SeasonalContent.SeasonalPrizeSpawn.FrequencyCapResetTime", 64800, null, null);
    public static readonly ABVariableBool INCENT_SEASONAL_PRIZE_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.SeasonalContent.SeasonalPrizeSpawn.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_SEASONAL_PRIZE_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.SeasonalContent.SeasonalPrizeSpawn.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_SEASONAL_PRIZE_ENABLED = new ABVariableBool("IncentivizedValues.SeasonalContent.SeasonalPrizeSpawn.Enabled", true);
    /// <summary>
    /// Seasonal mini-game play-on uses the usual six defaults.
    /// </summary>
    public static readonly ABVariableInt INCENT_SEASONAL_MINI_GAME_PLAY_ON_COOLDOWN = new ABVariableInt("IncentivizedValues.SeasonalContent.SeasonalMiniGamePlayOn.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_SEASONAL_MINI_GAME_PLAY_ON_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.SeasonalContent.SeasonalMiniGamePlayOn.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_SEASONAL_MINI_GAME_PLAY_ON_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.SeasonalContent.SeasonalMiniGamePlayOn.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_SEASONAL_MINI_GAME_PLAY_ON_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.SeasonalContent.SeasonalMiniGamePlayOn.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_SEASONAL_MINI_GAME_PLAY_ON_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.SeasonalContent.SeasonalMiniGamePlayOn.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_SEASONAL_MINI_GAME_PLAY_ON_ENABLED = new ABVariableBool("IncentivizedValues.SeasonalContent.SeasonalMiniGamePlayOn.Enabled", true);
    /// <summary>
    /// Crafting-screen placement uses the usual defaults; its fields say EVENT_KEY while its keys
    /// say CraftingScreen.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_EVENT_KEY_COOLDOWN = new ABVariableInt("IncentivizedValues.CraftingEvent.CraftingScreen.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_EVENT_KEY_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.CraftingEvent.CraftingScreen.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_EVENT_KEY_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.CraftingEvent.CraftingScreen.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_EVENT_KEY_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.CraftingEvent.CraftingScreen.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_EVENT_KEY_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.CraftingEvent.CraftingScreen.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_EVENT_KEY_ENABLED = new ABVariableBool("IncentivizedValues.CraftingEvent.CraftingScreen.Enabled", true);
    /// <summary>
    /// Crafting-event welcome-back is the only placement with a nonzero per-placement cooldown,
    /// 14400, and the only one whose GlobalFrequencyCapEnabled defaults to false.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_WELCOME_EVENT_KEY_COOLDOWN = new ABVariableInt("IncentivizedValues.CraftingEvent.WelcomeBack.Cooldown", 14400, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_WELCOME_EVENT_KEY_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.CraftingEvent.WelcomeBack.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_WELCOME_EVENT_KEY_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.CraftingEvent.WelcomeBack.FrequencyCapResetTime", 86400, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_WELCOME_EVENT_KEY_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.CraftingEvent.WelcomeBack.GlobalFrequencyCapEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_WELCOME_EVENT_KEY_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.CraftingEvent.WelcomeBack.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_WELCOME_EVENT_KEY_ENABLED = new ABVariableBool("IncentivizedValues.CraftingEvent.WelcomeBack.Enabled", true);
    /// <summary>
    /// Prizeline spawn placement: cooldown 0, cap -1 and reset 1440, while the other placements use
    /// 86400 or 64800.
    /// </summary>
    public static readonly ABVariableInt INCENT_VIDEO_PRIZELINE_BOX_KEY_COOLDOWN = new ABVariableInt("IncentivizedValues.PrizelineSpawn.Cooldown", 0, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_PRIZELINE_BOX_KEY_FREQUENCY_CAP_COUNT = new ABVariableInt("IncentivizedValues.PrizelineSpawn.FrequencyCap", -1, null, null);
    public static readonly ABVariableInt INCENT_VIDEO_PRIZELINE_BOX_KEY_FREQUENCY_CAP_RESET = new ABVariableInt("IncentivizedValues.PrizelineSpawn.FrequencyCapResetTime", 1440, null, null);
    public static readonly ABVariableBool INCENT_VIDEO_PRIZELINE_BOX_KEY_GLOBAL_FREQUENCY_CAP_ENABLED = new ABVariableBool("IncentivizedValues.PrizelineSpawn.GlobalFrequencyCapEnabled", true);
    public static readonly ABVariableBool INCENT_VIDEO_PRIZELINE_BOX_KEY_GLOBAL_COOLDOWN_ENABLED = new ABVariableBool("IncentivizedValues.PrizelineSpawn.GlobalCoolDownEnabled", false);
    public static readonly ABVariableBool INCENT_VIDEO_PRIZELINE_BOX_KEY_ENABLED = new ABVariableBool("IncentivizedValues.PrizelineSpawn.Enabled", true);
    /// <summary>
    /// Not-enough-currency priorities are 1, 2, 3, 5, 6, 7 and 8, each with first nullable value 1.
    /// No entry uses 4, and all are distinct, so sorting by them gives one fixed order: wheel
    /// currency, slot currency, wheel video, special offer, QuickIAP, Offerwall, ISOfferwall.
    /// </summary>
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_CURRENCY = new ABVariableInt("NotEnoughCurrency.Priority.FortuneWheelCurrency", 1, new int?(1), null);
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SLOT_CURRENCY = new ABVariableInt("NotEnoughCurrency.Priority.SlotCurrency", 2, new int?(1), null);
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SPIN_WHEEL_VIDEO = new ABVariableInt("NotEnoughCurrency.Priority.FortuneWheelVideo", 3, new int?(1), null);
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_SPECIAL_OFFER = new ABVariableInt("NotEnoughCurrency.Priority.SpecialOffer", 5, new int?(1), null);
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_QUICK_IAP = new ABVariableInt("NotEnoughCurrency.Priority.QuickIAP", 6, new int?(1), null);
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_TJ_OFFERWALL = new ABVariableInt("NotEnoughCurrency.Priority.Offerwall", 7, new int?(1), null);
    public static readonly ABVariableInt NOT_ENOUGH_CURRENCY_PRIORITY_IS_OFFERWALL = new ABVariableInt("NotEnoughCurrency.Priority.ISOfferwall", 8, new int?(1), null);
    /// <summary>
    /// Welcome-back priorities run 0 to 9 with no gaps or repeats and no nullable values, from the
    /// crafting event at 0 to ISOfferWall at 9.
    /// </summary>
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_CRAFTING_EVENT = new ABVariableInt("WelcomeBack.Priority.CraftingEvemt", 0, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SEASONAL_CONTENT = new ABVariableInt("WelcomeBack.Priority.SeasonalContent", 1, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_NEW_PRIZE_CONTENT = new ABVariableInt("WelcomeBack.Priority.NewPrizelineContent", 2, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SWEEPSTAKES = new ABVariableInt("WelcomeBack.Priority.Sweepstakes", 3, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SPECIAL_PACKS = new ABVariableInt("WelcomeBack.Priority.SpecialPacks", 4, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_SPIN_WHEEL_VIDEO = new ABVariableInt("WelcomeBack.Priority.SpinWheelVideo", 5, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_ADD_COINS_VIDEO = new ABVariableInt("WelcomeBack.Priority.AddCoinsVideo", 6, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_DOUBLE_COIN_LIMIT = new ABVariableInt("WelcomeBack.Priority.DoubleCoinLimit", 7, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_TJ_OFFERWALL = new ABVariableInt("WelcomeBack.Priority.TJOfferWall", 8, null, null);
    public static readonly ABVariableInt WELCOME_BACK_PRIORITY_IS_OFFERWALL = new ABVariableInt("WelcomeBack.Priority.ISOfferWall", 9, null, null);
    /// <summary>
    /// Welcome-back add-coins video reward defaults to 20.
    /// </summary>
    public static readonly ABVariableInt WELCOME_BACK_ADD_COINS_VIDEO_REWARD_AMT = new ABVariableInt("WelcomeBack.AddCoins.Amount", 20, null, null);
    /// <summary>
    /// Prizeline refactor and FTUE toggles both default to false.
    /// </summary>
    public static readonly ABVariableBool PRIZELINE_REFACTOR_ENABLED = new ABVariableBool("Prizes.Prizelines.Refactor.Enabled", false);
    public static readonly ABVariableBool PRIZELINE_FTUE_ENABLED = new ABVariableBool("Prizes.Prizelines.FTUE.Enabled", false);
    /// <summary>
    /// Nine tier arrays of four ints each. In every tier the first two entries match and the last
    /// two match, and both pairs rise with the tier: tier 1 is 1, 1, 1, 1 and tier 9 is 50, 50, 25,
    /// 25. From tier 2 on, the second pair is smaller than the first.
    /// </summary>
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER1 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier1", 1, 1, 1, 1);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER2 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier2", 3, 3, 2, 2);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER3 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier3", 6, 6, 4, 4);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER4 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier4", 10, 10, 6, 6);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER5 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier5", 16, 16, 9, 9);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER6 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier6", 22, 22, 12, 12);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER7 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier7", 30, 30, 16, 16);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER8 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier8", 40, 40, 20, 20);
    public static readonly ABVariableArrayInt PRIZELINE_REQUIREMENTS_TIER9 = new ABVariableArrayInt("Prizes.Prizelines.Requirements.Tier9", 50, 50, 25, 25);
    /// <summary>
    /// Upgrade costs for tiers 1 to 9 are 2, 3, 5, 8, 12, 18, 26, 36 and 50. The steps between them
    /// are 1, 2, 3, 4, 6, 8, 10 and 14, and all nine together total 160.
    /// </summary>
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER1 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier1", 2, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER2 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier2", 3, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER3 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier3", 5, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER4 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier4", 8, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER5 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier5", 12, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER6 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier6", 18, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER7 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier7", 26, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER8 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier8", 36, null, null);
    public static readonly ABVariableInt PRIZELINE_UPGRADE_COST_TIER9 = new ABVariableInt("Prizes.Prizelines.UpgradeCost.Tier9", 50, null, null);
    /// <summary>
    /// Standard prizeline unlock levels, 27 entries. Dart, Watch and Bear unlock at 1, Umbrella,
    /// FancyBear and Horseshoe share 25, and Train at 150 is the highest.
    /// </summary>
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_ELEPHANT = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Elephant", 45, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_DUCKY = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Ducky", 5, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_DART = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Dart", 1, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_DINOSAUR = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Dinosaur", 8, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_PANDA = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Panda", 85, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_FOX = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Fox", 55, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CHAMELEON = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Chameleon", 95, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_WATCH = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Watch", 1, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CAR = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Car", 105, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_BEAR = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Bear", 1, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_DIE = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Die", 15, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_FISH = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Fish", 65, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_GEM = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Gem", 125, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_HEART = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Heart", 115, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_PUPPY = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Puppy", 75, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_SUNGLASSES = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Sunglasses", 135, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_UMBRELLA = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Umbrella", 25, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_WHISTLE = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Whistle", 145, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_YOYO = new ABVariableInt("Prizes.Prizelines.LevelUnlock.YoYo", 35, null, null);
    /// <summary>
    /// The last eight standard entries, from Train on, have no position-matched counterpart in the
    /// casino list below.
    /// </summary>
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_TRAIN = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Train", 150, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_FANCYBEAR = new ABVariableInt("Prizes.Prizelines.LevelUnlock.FancyBear", 25, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_HORSESHOE = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Horseshoe", 25, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CROWN = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Crown", 35, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_TIGER = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Tiger", 100, null, null);
    /// <summary>
    /// PIGGYBANK and SPORTSCAR, without underscores, are standard prizelines;
    /// PRIZELINE_LEVEL_UNLOCK_PIGGY_BANK and PRIZELINE_LEVEL_UNLOCK_SPORTS_CAR are the casino ones,
    /// with different keys and values (125 and 65 here against 65 and 25 there).
    /// </summary>
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_PIGGYBANK = new ABVariableInt("Prizes.Prizelines.LevelUnlock.PiggyBank", 125, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_SPORTSCAR = new ABVariableInt("Prizes.Prizelines.LevelUnlock.SportsCar", 65, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_RABBIT = new ABVariableInt("Prizes.Prizelines.LevelUnlock.Rabbit", 75, null, null);
    /// <summary>
    /// Casino prizeline unlock levels, 19 entries under keys containing Casino. Position by
    /// position they repeat the first 19 standard levels: Elephant 45 against 45, JeweledEgg 5
    /// against Ducky 5, CardBox 1 against Dart 1, and so on to RingBox 35 against YoYo 35. Elephant
    /// and Watch keep the standard name but add CASINO_ to the field.
    /// </summary>
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CASINO_ELEPHANT = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Elephant", 45, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_JEWELED_EGG = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.JeweledEgg", 5, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CARD_BOX = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.CardBox", 1, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_HELICOPTER = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Helicopter", 8, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_TIARA = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Tiara", 85, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CAT = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Cat", 55, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_PERFUME = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Perfume", 95, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CASINO_WATCH = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Watch", 1, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_BRACELET = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Bracelet", 105, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_CLASSIC_CAR = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.ClassicCar", 1, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_PURSE = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Purse", 15, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_PIGGY_BANK = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.PiggyBank", 65, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_YACHT = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Yacht", 125, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_POODLE = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Poodle", 115, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_JET = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.Jet", 75, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_HEART_GEM = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.HeartGem", 135, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_SPORTS_CAR = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.SportsCar", 25, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_DOLLAR_BROOCH = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.DollarBrooch", 145, null, null);
    public static readonly ABVariableInt PRIZELINE_LEVEL_UNLOCK_RING_BOX = new ABVariableInt("Prizes.Prizelines.Casino.LevelUnlock.RingBox", 35, null, null);
    /// <summary>
    /// Daily quest: achievements off, finish cost 3, unlock cost 10.
    /// </summary>
    public static readonly ABVariableBool DAILY_QUEST_ENABLE_ACHIEVEMENTS = new ABVariableBool("DailyQuest.EnableAchievements", false);
    public static readonly ABVariableInt DAILY_QUEST_FINISH_COST = new ABVariableInt("DailyQuest.FinishCost", 3, null, null);
    public static readonly ABVariableInt DAILY_QUEST_UNLOCK_COST = new ABVariableInt("DailyQuest.UnlockCost", 10, null, null);
    /// <summary>
    /// Casino box-collider coin count cutoff defaults to 50 and is stored as a float.
    /// </summary>
    public static readonly ABVariableFloat CASINO_BOX_COLLIDER_COIN_COUNT_CUTOFF = new ABVariableFloat("CasinoBoxColliderCoinCountCutoff", 50f, null, null);
    /// <summary>
    /// Chip dozer unlocks at level 25; its box and pit colliders each have an on switch, false by
    /// default, and four private curve settings.
    /// </summary>
    public static readonly ABVariableInt CHIP_DOZER_UNLOCK_LEVEL = new ABVariableInt("ChipDozer.UnlockLevel", 25, null, null);
    public static readonly ABVariableBool CHIP_DOZER_BOX_COLLIDER_ENABLED = new ABVariableBool("ChipDozer.BoxCollider.Enabled", false);
    /// <summary>
    /// Box-collider curve settings: YMin 10, YRange 50, slope 0.1 and XOffset 1. As private static
    /// fields they can be read only inside ABVariables. YMin + YRange = 60, the top of a span
    /// starting at YMin.
    /// </summary>
    private static readonly ABVariableFloat CHIP_DOZER_BOX_COLLIDER_SIGMOID_Y_MIN = new ABVariableFloat("ChipDozer.BoxColliderSigmoid.YMin", 10f, null, null);
    private static readonly ABVariableFloat CHIP_DOZER_BOX_COLLIDER_SIGMOID_Y_RANGE = new ABVariableFloat("ChipDozer.BoxColliderSigmoid.YRange", 50f, null, null);
    private static readonly ABVariableFloat CHIP_DOZER_BOX_COLLIDER_SIGMOID_SLOPE = new ABVariableFloat("ChipDozer.BoxColliderSigmoid.Slope", 0.1f, null, null);
    private static readonly ABVariableFloat CHIP_DOZER_BOX_COLLIDER_SIGMOID_X_OFFSET = new ABVariableFloat("ChipDozer.BoxColliderSigmoid.XOffset", 1f, null, null);
    public static readonly ABVariableBool CHIP_DOZER_PIT_COLLIDER_ENABLED = new ABVariableBool("ChipDozer.PitCollider.Enabled", false);
    /// <summary>
    /// Pit-collider settings are on a far smaller scale: YMin 2.45, YRange 0.775, slope 0.125 and
    /// XOffset 0.1, so YMin + YRange = 3.225.
    /// </summary>
    private static readonly ABVariableFloat CHIP_DOZER_PIT_COLLIDER_SIGMOID_Y_MIN = new ABVariableFloat("ChipDozer.PitColliderSigmoid.YMin", 2.45f, null, null);
    private static readonly ABVariableFloat CHIP_DOZER_PIT_COLLIDER_SIGMOID_Y_RANGE = new ABVariableFloat("ChipDozer.PitColliderSigmoid.YRange", 0.775f, null, null);
    private static readonly ABVariableFloat CHIP_DOZER_PIT_COLLIDER_SIGMOID_SLOPE = new ABVariableFloat("ChipDozer.PitColliderSigmoid.Slope", 0.125f, null, null);
    private static readonly ABVariableFloat CHIP_DOZER_PIT_COLLIDER_SIGMOID_X_OFFSET = new ABVariableFloat("ChipDozer.PitColliderSigmoid.XOffset", 0.1f, null, null);
    /// <summary>
    /// Global toast rules: cooldown 5 and start delay 30, both in seconds per the keys' Sec suffix,
    /// minimum level 2, and confirmation shown by default.
    /// </summary>
    public static readonly ABVariableInt TOAST_GLOBAL_COOLDOWN = new ABVariableInt("Toast.GlobalCooldownSec", 5, null, null);
    public static readonly ABVariableInt TOAST_GLOBAL_MIN_LEVEL = new ABVariableInt("Toast.GlobalMinLevel", 2, null, null);
    public static readonly ABVariableInt TOAST_GLOBAL_DELAY_AFTER_APP_START = new ABVariableInt("Toast.GlobalDelayAfterAppStartSec", 30, null, null);
    public static readonly ABVariableBool TOAST_GLOBAL_SHOW_CONFIRMATION = new ABVariableBool("Toast.GlobalShowConfirmation", true);
    /// <summary>
    /// Notification-badge cooldowns for shop, free coins, wheel and seasonal prize are all 300, in
    /// seconds per their keys.
    /// </summary>
    public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_SHOP_COOLDOWN = new ABVariableFloat("Toast.NotificationBadge.Shop.CooldownSec", 300f, null, null);
    public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_FREE_COINS_COOLDOWN = new ABVariableFloat("Toast.NotificationBadge.FreeCoins.CooldownSec", 300f, null, null);
    public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_SPIN_WHEEL_COOLDOWN = new ABVariableFloat("Toast.NotificationBadge.FortuneWheel.CooldownSec", 300f, null, null);
    public static readonly ABVariableFloat TOAST_NOTIFICATION_BADGE_SEASONAL_PRIZE_COOLDOWN = new ABVariableFloat("Toast.NotificationBadge.SeasonalPrize.CooldownSec", 300f, null, null);
    /// <summary>
    /// Each toast type has a duration in seconds, a priority and a display cooldown. Priorities
    /// repeat: wheel and sweepstakes claim share 1, chip dozer unlock and crafting event preview
    /// share 3, the two crafting ready toasts share 9, and the giant coin, coin wall, coin shower
    /// and prize box video toasts share 0, so ties are left to whatever orders them.
    /// </summary>
    public static readonly ABVariableInt TOAST_SPIN_WHEEL_DURATION = new ABVariableInt("Toast.FortuneWheel.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_SPIN_WHEEL_PRIORITY = new ABVariableInt("Toast.FortuneWheel.Priority", 1, null, null);
    /// <summary>
    /// Display cooldowns are either 12 or 4, and neither the field names nor the keys state a unit.
    /// </summary>
    public static readonly ABVariableInt TOAST_SPIN_WHEEL_DISPLAY_COOLDOWN = new ABVariableInt("Toast.FortuneWheel.DisplayCooldown", 12, null, null);
    public static readonly ABVariableInt TOAST_GOBLET_REDEEM_DURATION = new ABVariableInt("Toast.GobletRedeem.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_GOBLET_REDEEM_PRIORITY = new ABVariableInt("Toast.GobletRedeem.Priority", 2, null, null);
    public static readonly ABVariableInt TOAST_GOBLET_REDEEM_DISPLAY_COOLDOWN = new ABVariableInt("Toast.GobletRedeem.DisplayCooldown", 12, null, null);
    public static readonly ABVariableInt TOAST_CHIP_DOZER_UNLOCK_DURATION = new ABVariableInt("Toast.ChipDozerUnlock.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_CHIP_DOZER_UNLOCK_PRIORITY = new ABVariableInt("Toast.ChipDozerUnlock.Priority", 3, null, null);
    public static readonly ABVariableInt TOAST_CHIP_DOZER_UNLOCK_DISPLAY_COOLDOWN = new ABVariableInt("Toast.ChipDozerUnlock.DisplayCooldown", 12, null, null);
    /// <summary>
    /// Special offer, cross promo, crafting event preview and sweepstakes claim toasts run 60
    /// seconds; every other toast runs 30.
    /// </summary>
    public static readonly ABVariableInt TOAST_SPECIAL_OFFER_DURATION = new ABVariableInt("Toast.SpecialOffer.DurationSec", 60, null, null);
    public static readonly ABVariableInt TOAST_SPECIAL_OFFER_PRIORITY = new ABVariableInt("Toast.SpecialOffer.Priority", 4, null, null);
    public static readonly ABVariableInt TOAST_SPECIAL_OFFER_DISPLAY_COOLDOWN = new ABVariableInt("Toast.SpecialOffer.DisplayCooldown", 12, null, null);
    public static readonly ABVariableInt TOAST_FREE_COINS_DURATION = new ABVariableInt("Toast.FreeCoins.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_FREE_COINS_PRIORITY = new ABVariableInt("Toast.FreeCoins.Priority", 5, null, null);
    public static readonly ABVariableInt TOAST_FREE_COINS_DISPLAY_COOLDOWN = new ABVariableInt("Toast.FreeCoins.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_FREE_PREMIUM_CURRENCY_DURATION = new ABVariableInt("Toast.FreePremiumCurrency.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_FREE_PREMIUM_CURRENCY_PRIORITY = new ABVariableInt("Toast.FreePremiumCurrency.Priority", 6, null, null);
    public static readonly ABVariableInt TOAST_FREE_PREMIUM_CURRENCY_DISPLAY_COOLDOWN = new ABVariableInt("Toast.FreePremiumCurrency.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_DAILY_QUESTS_DURATION = new ABVariableInt("Toast.DailyQuests.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_DAILY_QUESTS_PRIORITY = new ABVariableInt("Toast.DailyQuests.Priority", 7, null, null);
    public static readonly ABVariableInt TOAST_DAILY_QUESTS_DISPLAY_COOLDOWN = new ABVariableInt("Toast.DailyQuests.DisplayCooldown", 12, null, null);
    public static readonly ABVariableInt TOAST_CROSS_PROMO_DURATION = new ABVariableInt("Toast.CrossPromo.DurationSec", 60, null, null);
    public static readonly ABVariableInt TOAST_CROSS_PROMO_PRIORITY = new ABVariableInt("Toast.CrossPromo.Priority", 8, null, null);
    public static readonly ABVariableInt TOAST_CROSS_PROMO_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CrossPromo.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_TREASURE_READY_DURATION = new ABVariableInt("Toast.CraftingTreasureReady.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_TREASURE_READY_PRIORITY = new ABVariableInt("Toast.CraftingTreasureReady.Priority", 9, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_TREASURE_READY_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CraftingTreasureReady.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_BOOST_READY_DURATION = new ABVariableInt("Toast.CraftingBoostReady.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_BOOST_READY_PRIORITY = new ABVariableInt("Toast.CraftingBoostReady.Priority", 9, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_BOOST_READY_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CraftingBoostReady.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_EVENT_PREVIEW_DURATION = new ABVariableInt("Toast.CraftingEventPreview.DurationSec", 60, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_EVENT_PREVIEW_PRIORITY = new ABVariableInt("Toast.CraftingEventPreview.Priority", 3, null, null);
    public static readonly ABVariableInt TOAST_CRAFTING_EVENT_PREVIEW_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CraftingEventPreview.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_GIANT_COIN_VIDEO_DURATION = new ABVariableInt("Toast.GiantCoinVideo.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_GIANT_COIN_VIDEO_PRIORITY = new ABVariableInt("Toast.GiantCoinVideo.Priority", 0, null, null);
    public static readonly ABVariableInt TOAST_GIANT_COIN_VIDEO_DISPLAY_COOLDOWN = new ABVariableInt("Toast.GiantCoinVideo.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_COIN_WALL_VIDEO_DURATION = new ABVariableInt("Toast.CoinWallVideo.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_COIN_WALL_VIDEO_PRIORITY = new ABVariableInt("Toast.CoinWallVideo.Priority", 0, null, null);
    public static readonly ABVariableInt TOAST_COIN_WALL_VIDEO_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CoinWallVideo.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_COIN_SHOWER_VIDEO_DURATION = new ABVariableInt("Toast.CoinShowerVideo.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_COIN_SHOWER_VIDEO_PRIORITY = new ABVariableInt("Toast.CoinShowerVideo.Priority", 0, null, null);
    public static readonly ABVariableInt TOAST_COIN_SHOWER_VIDEO_DISPLAY_COOLDOWN = new ABVariableInt("Toast.CoinShowerVideo.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_SWEEPSTAKES_CLAIM_PRIZE_DURATION = new ABVariableInt("Toast.SweepstakesClaimPrize.DurationSec", 60, null, null);
    public static readonly ABVariableInt TOAST_SWEEPSTAKES_CLAIM_PRIZE_PRIORITY = new ABVariableInt("Toast.SweepstakesClaimPrize.Priority", 1, null, null);
    public static readonly ABVariableInt TOAST_SWEEPSTAKES_CLAIM_PRIZE_DISPLAY_COOLDOWN = new ABVariableInt("Toast.SweepstakesClaimPrize.DisplayCooldown", 4, null, null);
    public static readonly ABVariableInt TOAST_PRIZE_BOX_VIDEO_DURATION = new ABVariableInt("Toast.PrizeBoxVideo.DurationSec", 30, null, null);
    public static readonly ABVariableInt TOAST_PRIZE_BOX_VIDEO_PRIORITY = new ABVariableInt("Toast.PrizeBoxVideo.Priority", 0, null, null);
    public static readonly ABVariableInt TOAST_PRIZE_BOX_VIDEO_DISPLAY_COOLDOWN = new ABVariableInt("Toast.PrizeBoxVideo.DisplayCooldown", 4, null, null);
    /// <summary>
    /// Giant-coin toast minimum of 50 items and prize-box maximum of 1.
    /// </summary>
    public static readonly ABVariableInt TOAST_GIANT_COIN_MIN_ITEMS = new ABVariableInt("Toast.GiantCoin.MinItems", 50, null, null);
    public static readonly ABVariableInt TOAST_PRIZE_BOX_MAX_PRIZES = new ABVariableInt("Toast.PrizeBox.MaxItems", 1, null, null);
    /// <summary>
    /// Prize rarity weights 10, 5, 2 and 1 sum to 18, so as shares common is 10/18 ≈ 55.6%,
    /// uncommon ≈ 27.8%, rare ≈ 11.1% and super rare ≈ 5.6%.
    /// </summary>
    public static readonly ABVariableFloat PRIZE_COMMON_WEIGHT = new ABVariableFloat("Prizes.Weights.CommonWeightMultiplier", 10f, null, null);
    public static readonly ABVariableFloat PRIZE_UNCOMMON_WEIGHT = new ABVariableFloat("Prizes.Weights.UncommonWeightMultiplier", 5f, null, null);
    public static readonly ABVariableFloat PRIZE_RARE_WEIGHT = new ABVariableFloat("Prizes.Weights.RareWeightMultiplier", 2f, null, null);
    public static readonly ABVariableFloat PRIZE_SUPER_RARE_WEIGHT = new ABVariableFloat("Prizes.Weights.SuperRareWeightMultiplier", 1f, null, null);
    /// <summary>
    /// Rubberbanding toggles for prizelines and special coins both default to false.
    /// </summary>
    public static readonly ABVariableBool PRIZELINE_RUBBERBANDING_ENABLED = new ABVariableBool("PrizelineRubberbandingEnabled", false);
    public static readonly ABVariableBool SPECIAL_COIN_RUBBERBANDING_ENABLED = new ABVariableBool("SpecialCoinRubberbandingEnabled", false);
    /// <summary>
    /// Coin-weight adjustment values: reduction factor 2, increase percent 0.1 and increase
    /// constant 5, all floats with no nullable values.
    /// </summary>
    public static readonly ABVariableFloat COIN_WEIGHT_REDUCTION_FACTOR = new ABVariableFloat("CoinWeightReductionFactor", 2f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_INCREASE_PERCENT = new ABVariableFloat("CoinWeightIncreasePercent", 0.1f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_INCREASE_CONSTANT = new ABVariableFloat("CoinWeightIncreaseConstant", 5f, null, null);
    /// <summary>
    /// Coin-wall rules default to off, and the coin threshold is 1000000.
    /// </summary>
    public static readonly ABVariableBool GAME_BALANCE_COIN_WALL_RULES = new ABVariableBool("GameBalance.CoinWallRules", false);
    public static readonly ABVariableInt GAME_BALANCE_COIN_THRESHOLD = new ABVariableInt("GameBalance.CoinThreshold", 1000000, null, null);
    /// <summary>
    /// The box-collider chance modifier default 0.0 equals its upper nullable value 0.0, with -30
    /// as the lower one; the z lower bound default -2 equals its lower nullable value -2, with 0
    /// above.
    /// </summary>
    public static readonly ABVariableFloat GAME_BALANCE_BOX_COLLIDER_CHANCE_MODIFIER = new ABVariableFloat("GameBalance.CoinBoxColliderChanceModifier", 0.0f, new float?(-30f), new float?(0.0f));
    public static readonly ABVariableFloat GAME_BALANCE_COIN_TRANSFORM_Z_LOWER_BOUND = new ABVariableFloat("GameBalance.CoinTransformZLowerBound", -2f, new float?(-2f), new float?(0.0f));
    /// <summary>
    /// Initial coin weights are 50 for every coin type except Dollar at 25. The matching _MAX
    /// fields are 500 for all but Dollar at 50, so most types start at one tenth of their max and
    /// Dollar at one half.
    /// </summary>
    public static readonly ABVariableFloat COIN_WEIGHT_BLUE_INITIAL = new ABVariableFloat("CoinWeights.Blue.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_DOLLAR_INITIAL = new ABVariableFloat("CoinWeights.Dollar.Initial", 25f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_GIFT_INITIAL = new ABVariableFloat("CoinWeights.Gift.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_RED_INITIAL = new ABVariableFloat("CoinWeights.Red.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SILVER_INITIAL = new ABVariableFloat("CoinWeights.Silver.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SILVER_BURST_INITIAL = new ABVariableFloat("CoinWeights.SilverBurst.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_WALL_INITIAL = new ABVariableFloat("CoinWeights.Wall.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_XP_INITIAL = new ABVariableFloat("CoinWeights.XP.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SCRATCH_OFF_INITIAL = new ABVariableFloat("CoinWeights.ScratchOff.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_QUEST_INITIAL = new ABVariableFloat("CoinWeights.Quest.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_WHEEL_INITIAL = new ABVariableFloat("CoinWeights.Wheel.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_GHOST_INITIAL = new ABVariableFloat("CoinWeights.Ghost.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_MOON_INITIAL = new ABVariableFloat("CoinWeights.Moon.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SLOTS_INITIAL = new ABVariableFloat("CoinWeights.Slots.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_CHIP_STACK_INITIAL = new ABVariableFloat("CoinWeights.ChipStack.Initial", 50f, null, null);
    /// <summary>
    /// The frost coin fields use the key segment InstantBoostFrost, not Frost.
    /// </summary>
    public static readonly ABVariableFloat COIN_WEIGHT_FROST_COIN_INITIAL = new ABVariableFloat("CoinWeights.InstantBoostFrost.Initial", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_BLUE_MAX = new ABVariableFloat("CoinWeights.Blue.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_DOLLAR_MAX = new ABVariableFloat("CoinWeights.Dollar.Max", 50f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_GIFT_MAX = new ABVariableFloat("CoinWeights.Gift.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_RED_MAX = new ABVariableFloat("CoinWeights.Red.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SILVER_MAX = new ABVariableFloat("CoinWeights.Silver.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SILVER_BURST_MAX = new ABVariableFloat("CoinWeights.SilverBurst.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_WALL_MAX = new ABVariableFloat("CoinWeights.Wall.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_XP_MAX = new ABVariableFloat("CoinWeights.XP.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SCRATCH_OFF_MAX = new ABVariableFloat("CoinWeights.ScratchOff.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_QUEST_MAX = new ABVariableFloat("CoinWeights.Quest.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_WHEEL_MAX = new ABVariableFloat("CoinWeights.Wheel.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_GHOST_MAX = new ABVariableFloat("CoinWeights.Ghost.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_MOON_MAX = new ABVariableFloat("CoinWeights.Moon.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_SLOTS_MAX = new ABVariableFloat("CoinWeights.Slots.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_CHIP_STACK_MAX = new ABVariableFloat("CoinWeights.ChipStack.Max", 500f, null, null);
    public static readonly ABVariableFloat COIN_WEIGHT_FROST_COIN_MAX = new ABVariableFloat("CoinWeights.InstantBoostFrost.Max", 500f, null, null);
    /// <summary>
    /// Chip weights follow the coin pattern: 50 initial and 500 max, with Dollar at 25 and 50.
    /// CHIP_WEIGHT_GIANT_REWARDER reads key segment Red and CHIP_WEIGHT_SILVER reads ChipStack, so
    /// field name and key differ for those two.
    /// </summary>
    public static readonly ABVariableFloat CHIP_WEIGHT_DOLLAR_INITIAL = new ABVariableFloat("ChipWeights.Dollar.Initial", 25f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_GAMBLER_INITIAL = new ABVariableFloat("ChipWeights.Gambler.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_GIANT_REWARDER_INITIAL = new ABVariableFloat("ChipWeights.Red.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_GIFT_INITIAL = new ABVariableFloat("ChipWeights.Gift.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_SILVER_INITIAL = new ABVariableFloat("ChipWeights.ChipStack.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_SLOTS_INITIAL = new ABVariableFloat("ChipWeights.Slots.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_WALL_INITIAL = new ABVariableFloat("ChipWeights.Wall.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_XP_INITIAL = new ABVariableFloat("ChipWeights.XP.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_WHEEL_INITIAL = new ABVariableFloat("ChipWeights.Wheel.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_QUEST_INITIAL = new ABVariableFloat("ChipWeights.Quest.Initial", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_DOLLAR_MAX = new ABVariableFloat("ChipWeights.Dollar.Max", 50f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_GAMBLER_MAX = new ABVariableFloat("ChipWeights.Gambler.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_GIANT_REWARDER_MAX = new ABVariableFloat("ChipWeights.Red.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_GIFT_MAX = new ABVariableFloat("ChipWeights.Gift.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_SILVER_MAX = new ABVariableFloat("ChipWeights.ChipStack.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_SLOTS_MAX = new ABVariableFloat("ChipWeights.Slots.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_WALL_MAX = new ABVariableFloat("ChipWeights.Wall.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_XP_MAX = new ABVariableFloat("ChipWeights.XP.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_WHEEL_MAX = new ABVariableFloat("ChipWeights.Wheel.Max", 500f, null, null);
    public static readonly ABVariableFloat CHIP_WEIGHT_QUEST_MAX = new ABVariableFloat("ChipWeights.Quest.Max", 500f, null, null);
    /// <summary>
    /// Fixed physics time step takes its default and both nullable values from
    /// FIXED_DELTA_TIME_DEFAULT, FIXED_DELTA_TIME_MIN and FIXED_DELTA_TIME_MAX; the same
    /// initialisation-order rule as for the other _DEFAULT names applies.
    /// </summary>
    public static readonly ABVariableFloat FIXED_DELTA_TIME = new ABVariableFloat("Physics.FixedTimeStep", FIXED_DELTA_TIME_DEFAULT, new float?(FIXED_DELTA_TIME_MIN), new float?(FIXED_DELTA_TIME_MAX));
    /// <summary>
    /// Mystery box: unlock level 4, reset 24 hours (a float with first nullable value 1f),
    /// collection limit 3 and coin-drop cooldown 80.
    /// </summary>
    public static readonly ABVariableInt MYSTERY_BOX_UNLOCK_LEVEL = new ABVariableInt("MysteryBox.Other.UnlockLevel", 4, new int?(1), null);
    public static readonly ABVariableFloat MYSTERY_BOX_RESET_TIMEHOURS = new ABVariableFloat("MysteryBox.Other.ResetTimeHours", 24f, new float?(1f), null);
    public static readonly ABVariableInt MYSTERY_BOX_COLLECTION_LIMIT = new ABVariableInt("MysteryBox.Other.CollectionLimit", 3, new int?(1), null);
    public static readonly ABVariableInt MYSTERY_BOX_COIN_DROP_COOLDOWN = new ABVariableInt("MysteryBox.Other.CoinDropCooldown", 80, new int?(1), null);
    /// <summary>
    /// Reward weights are premium 20, primary 20, nine items at 4 each, crafting keys 8 and
    /// crafting event keys 26, totalling 110. As shares, premium and primary are 20/110 ≈ 18.2%
    /// each, each 4-weight item ≈ 3.6%, and crafting event keys 26/110 ≈ 23.6%, the largest. Each
    /// weight has first nullable value 0.
    /// </summary>
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_PREMIUM_CURRENCY = new ABVariableInt("MysteryBox.Weights.PremiumCurrency", 20, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_PRIMARY_CURRENCY = new ABVariableInt("MysteryBox.Weights.PrimaryCurrency", 20, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_COIN_WALL = new ABVariableInt("MysteryBox.Weights.CoinWall", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_GIANT_COIN = new ABVariableInt("MysteryBox.Weights.GiantCoin", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_COIN_SHOWER = new ABVariableInt("MysteryBox.Weights.CoinShower", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_GIFT_COIN = new ABVariableInt("MysteryBox.Weights.GiftCoin", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_SILVER_BURST = new ABVariableInt("MysteryBox.Weights.SilverBurst", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_FULL_MOON = new ABVariableInt("MysteryBox.Weights.FullMoon", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_WHEEL_SPINS = new ABVariableInt("MysteryBox.Weights.WheelTokens", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_QUEST_TOKENS = new ABVariableInt("MysteryBox.Weights.QuestTokens", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_FROST_COINS = new ABVariableInt("MysteryBox.Weights.FrostCoins", 4, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_CRAFTING_KEYS = new ABVariableInt("MysteryBox.Weights.CraftingKeys", 8, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_WEIGHTS_CRAFTING_EVENT_KEYS = new ABVariableInt("MysteryBox.Weights.CraftingEventKeys", 26, new int?(0), null);
    /// <summary>
    /// Reward amounts in the same order as the weights: 3 premium, 10 primary, 1 of each single
    /// item, and 5 for both kinds of key.
    /// </summary>
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_PREMIUM_CURRENCY = new ABVariableInt("MysteryBox.Amounts.PremiumCurrency", 3, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_PRIMARY_CURRENCY = new ABVariableInt("MysteryBox.Amounts.PrimaryCurrency", 10, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_COIN_WALL = new ABVariableInt("MysteryBox.Amounts.CoinWall", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_GIANT_COIN = new ABVariableInt("MysteryBox.Amounts.GiantCoin", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_COIN_SHOWER = new ABVariableInt("MysteryBox.Amounts.CoinShower", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_GIFT_COIN = new ABVariableInt("MysteryBox.Amounts.GiftCoin", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_SILVER_BURST = new ABVariableInt("MysteryBox.Amounts.SilverBurst", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_FULL_MOON = new ABVariableInt("MysteryBox.Amounts.FullMoon", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_WHEEL_SPINS = new ABVariableInt("MysteryBox.Amounts.WheelTokens", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_QUEST_TOKENS = new ABVariableInt("MysteryBox.Amounts.QuestTokens", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_FROST_COINS = new ABVariableInt("MysteryBox.Amounts.FrostCoins", 1, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_CRAFTING_KEYS = new ABVariableInt("MysteryBox.Amounts.CraftingKeys", 5, new int?(0), null);
    public static readonly ABVariableInt MYSTERY_BOX_AMOUNTS_CRAFTING_EVENT_KEYS = new ABVariableInt("MysteryBox.Amounts.CraftingEventKeys", 5, new int?(0), null);
    /// <summary>
    /// Wheel unlocks at level 6, with reset time 0.0 hours.
    /// </summary>
    public static readonly ABVariableInt SPIN_WHEEL_UNLOCK_LEVEL = new ABVariableInt("FortuneWheel.UnlockLevel", 6, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_RESET_TIME_HOURS = new ABVariableFloat("FortuneWheel.ResetTimeHours", 0.0f, null, null);
    /// <summary>
    /// Twelve wheel sections, 00 to 11, each split into a type string, an int value and a float
    /// weight under matching keys. The weights 1, 16, 2, 16, 5, 11, 1, 15, 2, 15, 8, 8 sum to
    /// exactly 100, so each one reads directly as a percentage share; changing one weight without
    /// offsetting another moves that total away from 100.
    /// </summary>
    public static readonly ABVariableString SPIN_WHEEL_SECTION_00_TYPE = new ABVariableString("FortuneWheel.Rewards.Section00.Type", "PrimaryCurrency");
    /// <summary>
    /// Section 00 pays 250 primary, the largest primary value on the wheel, at weight 1, or 1 in
    /// 100.
    /// </summary>
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_00_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section00.Value", 250, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_00_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section00.Weight", 1f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_01_TYPE = new ABVariableString("FortuneWheel.Rewards.Section01.Type", "PremiumCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_01_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section01.Value", 2, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_01_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section01.Weight", 16f, null, null);
    /// <summary>
    /// Type strings used are PrimaryCurrency, PremiumCurrency, WheelToken and QuestToken; readers
    /// must match this exact spelling.
    /// </summary>
    public static readonly ABVariableString SPIN_WHEEL_SECTION_02_TYPE = new ABVariableString("FortuneWheel.Rewards.Section02.Type", "WheelToken");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_02_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section02.Value", 2, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_02_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section02.Weight", 2f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_03_TYPE = new ABVariableString("FortuneWheel.Rewards.Section03.Type", "PrimaryCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_03_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section03.Value", 10, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_03_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section03.Weight", 16f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_04_TYPE = new ABVariableString("FortuneWheel.Rewards.Section04.Type", "PremiumCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_04_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section04.Value", 5, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_04_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section04.Weight", 5f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_05_TYPE = new ABVariableString("FortuneWheel.Rewards.Section05.Type", "PrimaryCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_05_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section05.Value", 5, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_05_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section05.Weight", 11f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_06_TYPE = new ABVariableString("FortuneWheel.Rewards.Section06.Type", "PremiumCurrency");
    /// <summary>
    /// Section 06 pays 50 premium, the largest premium value on the wheel, also at weight 1.
    /// </summary>
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_06_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section06.Value", 50, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_06_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section06.Weight", 1f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_07_TYPE = new ABVariableString("FortuneWheel.Rewards.Section07.Type", "PrimaryCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_07_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section07.Value", 20, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_07_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section07.Weight", 15f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_08_TYPE = new ABVariableString("FortuneWheel.Rewards.Section08.Type", "QuestToken");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_08_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section08.Value", 1, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_08_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section08.Weight", 2f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_09_TYPE = new ABVariableString("FortuneWheel.Rewards.Section09.Type", "PremiumCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_09_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section09.Value", 3, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_09_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section09.Weight", 15f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_10_TYPE = new ABVariableString("FortuneWheel.Rewards.Section10.Type", "PrimaryCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_10_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section10.Value", 25, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_10_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section10.Weight", 8f, null, null);
    public static readonly ABVariableString SPIN_WHEEL_SECTION_11_TYPE = new ABVariableString("FortuneWheel.Rewards.Section11.Type", "PremiumCurrency");
    public static readonly ABVariableInt SPIN_WHEEL_SECTION_11_VALUE = new ABVariableInt("FortuneWheel.Rewards.Section11.Value", 4, null, null);
    public static readonly ABVariableFloat SPIN_WHEEL_SECTION_11_WEIGHT = new ABVariableFloat("FortuneWheel.Rewards.Section11.Weight", 8f, null, null);
    /// <summary>
    /// Crafting event is on by default; theme 101 has both nullable values also set to 101, so the
    /// default equals the only value given.
    /// </summary>
    public static readonly ABVariableBool CRAFTING_EVENT_ENABLED = new ABVariableBool("CraftingEvent.Enabled", true);
    public static readonly ABVariableInt CRAFTING_EVENT_DETAILS_THEME = new ABVariableInt("CraftingEvent.Details.Theme", 101, new int?(101), new int?(101));
    /// <summary>
    /// Preview, start, end and claim-end strings carry the same defaults as the four seasonal
    /// content date settings.
    /// </summary>
    public static readonly ABVariableString CRAFTING_EVENT_DETAILS_PREVIEW_START_DATE = new ABVariableString("CraftingEvent.Details.PreviewStartDate", "2017-10-23T18:00:00");
    public static readonly ABVariableString CRAFTING_EVENT_DETAILS_START_DATE = new ABVariableString("CraftingEvent.Details.StartDate", "2017-10-26T18:00:00");
    public static readonly ABVariableString CRAFTING_EVENT_DETAILS_END_DATE = new ABVariableString("CraftingEvent.Details.EndDate", "2017-11-06T01:00:00");
    public static readonly ABVariableString CRAFTING_EVENT_DETAILS_CLAIM_END_DATE = new ABVariableString("CraftingEvent.Details.ClaimEndDate", "2017-11-09T01:00:00");
    /// <summary>
    /// Crafting optimisation toggles all default to false; the FTUE boost name is a plain string.
    /// </summary>
    public static readonly ABVariableBool CRAFTING_OPTIMIZATION_TIMED_BOOST_HUD = new ABVariableBool("Crafting.Optimization.TimedBoostHUD", false);
    public static readonly ABVariableBool CRAFTING_OPTIMIZATION_BOOST_READY = new ABVariableBool("Crafting.Optimization.BoostReady", false);
    public static readonly ABVariableBool CRAFTING_OPTIMIZATION_VIDEO_OFFER_ENABLED = new ABVariableBool("Crafting.Optimization.VideoOfferEnabled", false);
    public static readonly ABVariableString CRAFTING_OPTIMIZATION_FTUE_BOOST = new ABVariableString("Crafting.Optimization.FTUEBoost", "TimedBoostMultiplierCraftingItemSpawnRate");
    /// <summary>
    /// Boost-of-day weights are 1, 4, 15, 20, 15, 5, 20, 20 and 20, totalling 120. Shake doubler is
    /// 1/120 ≈ 0.8%, and each 20-weight boost is 20/120 ≈ 16.7%.
    /// </summary>
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_SHAKEDOUBLER = new ABVariableFloat("Crafting.BoostofDay.Weights.ShakeDoubler", 1f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_KEYDOUBLER = new ABVariableFloat("Crafting.BoostofDay.Weights.KeyDoubler", 4f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_RAREKEYDOUBLER = new ABVariableFloat("Crafting.BoostofDay.Weights.RareKeyDoubler", 15f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_BONUSMODE = new ABVariableFloat("Crafting.BoostofDay.Weights.BonusMode", 20f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_SPEEDDOZER = new ABVariableFloat("Crafting.BoostofDay.Weights.SpeedDozer", 15f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_GIANTCOINSHOWER = new ABVariableFloat("Crafting.BoostofDay.Weights.GiantCoinShower", 5f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_MEGAPUSH = new ABVariableFloat("Crafting.BoostofDay.Weights.MegaPush", 20f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_JACKPOT = new ABVariableFloat("Crafting.BoostofDay.Weights.Jackpot", 20f, null, null);
    public static readonly ABVariableFloat CRAFTING_BOOST_WEIGHTS_FROST_EFFECT = new ABVariableFloat("Crafting.BoostofDay.Weights.FrostEffect", 20f, null, null);
    /// <summary>
    /// Crafting special offers are on, with an hour window of 72 to 120 per the field names and a
    /// premium threshold of 99.
    /// </summary>
    public static readonly ABVariableBool CRAFTING_SPECIAL_OFFERS_ENABLED = new ABVariableBool("Crafting.SpecialOffers.Enabled", true);
    public static readonly ABVariableInt CRAFTING_SPECIAL_OFFERS_MIN_HOURS = new ABVariableInt("Crafting.SpecialOffers.Min", 72, null, null);
    public static readonly ABVariableInt CRAFTING_SPECIAL_OFFERS_MAX_HOURS = new ABVariableInt("Crafting.SpecialOffers.Max", 120, null, null);
    public static readonly ABVariableInt CRAFTING_SPECIAL_OFFERS_PREMIUM_THRESHOLD = new ABVariableInt("Crafting.SpecialOffers.Premiumthreshold", 99, null, null);
    /// <summary>
    /// Key-purchase promo tags for all four rarities default to string.Empty.
    /// </summary>
    public static readonly ABVariableString CRAFTING_KEYPURCHASE_COMMON_PROMOTAG = new ABVariableString("Crafting.KeyPurchase.Common.PromoTag", string.Empty);
    public static readonly ABVariableString CRAFTING_KEYPURCHASE_UNCOMMON_PROMOTAG = new ABVariableString("Crafting.KeyPurchase.Uncommon.PromoTag", string.Empty);
    public static readonly ABVariableString CRAFTING_KEYPURCHASE_RARE_PROMOTAG = new ABVariableString("Crafting.KeyPurchase.Rare.PromoTag", string.Empty);
    public static readonly ABVariableString CRAFTING_KEYPURCHASE_SUPERRARE_PROMOTAG = new ABVariableString("Crafting.KeyPurchase.SuperRare.PromoTag", string.Empty);
    /// <summary>
    /// Crafting unlocks at level 8; coin-drop key spawn spans 12 to 20, each with first nullable
    /// value 1.
    /// </summary>
    public static readonly ABVariableInt CRAFTING_SYSTEM_UNLOCK_LEVEL = new ABVariableInt("Crafting.UnlockLevel", 8, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_COIN_DROP_KEY_SPAWN_MIN = new ABVariableInt("Crafting.CoinDrop.KeySpawn.Min", 12, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_COIN_DROP_KEY_SPAWN_MAX = new ABVariableInt("Crafting.CoinDrop.KeySpawn.Max", 20, new int?(1), null);
    /// <summary>
    /// Key purchase costs are 10, 20, 30 and 50, and reward amounts 10, 4, 3 and 1, by rarity. Cost
    /// divided by amount gives 1 per common key, 5 per uncommon, 10 per rare and 50 per super rare.
    /// </summary>
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_COMMON = new ABVariableInt("Crafting.KeyPurchase.Common.Cost", 10, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_UNCOMMON = new ABVariableInt("Crafting.KeyPurchase.Uncommon.Cost", 20, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_RARE = new ABVariableInt("Crafting.KeyPurchase.Rare.Cost", 30, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_COST_SUPER_RARE = new ABVariableInt("Crafting.KeyPurchase.SuperRare.Cost", 50, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_COMMON = new ABVariableInt("Crafting.KeyPurchase.Common.RewardAmount", 10, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_UNCOMMON = new ABVariableInt("Crafting.KeyPurchase.Uncommon.RewardAmount", 4, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_RARE = new ABVariableInt("Crafting.KeyPurchase.Rare.RewardAmount", 3, new int?(1), null);
    public static readonly ABVariableInt CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_SUPER_RARE = new ABVariableInt("Crafting.KeyPurchase.SuperRare.RewardAmount", 1, new int?(1), null);
    /// <summary>
    /// Chest cost arrays, four ints each: key chest 10, 0, 0, 0; boost 15, 0, 3, 0; rare boost 0,
    /// 6, 3, 1; prize 6, 3, 0, 0; rare prize 9, 0, 2, 1. All five have the same length, so code
    /// reading them in parallel can use one index for all.
    /// </summary>
    public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_KEY = new ABVariableArrayInt("Crafting.Chest.Cost.Key", 10, 0, 0, 0);
    public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_BOOST = new ABVariableArrayInt("Crafting.Chest.Cost.Boost", 15, 0, 3, 0);
    public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_RARE_BOOST = new ABVariableArrayInt("Crafting.Chest.Cost.RareBoost", 0, 6, 3, 1);
    public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_PRIZE = new ABVariableArrayInt("Crafting.Chest.Cost.Prize", 6, 3, 0, 0);
    public static readonly ABVariableArrayInt CRAFTING_CHEST_COST_RARE_PRIZE = new ABVariableArrayInt("Crafting.Chest.Cost.RarePrize", 9, 0, 2, 1);
    /// <summary>
    /// Normal key chest weights: uncommon 200, rare 40, super rare 0.0. With super rare at zero,
    /// the other two split 200/240 ≈ 83.3% and 40/240 ≈ 16.7%.
    /// </summary>
    public static readonly ABVariableFloat CRAFTING_KEY_CHEST_WEIGHT_UNCOMMON = new ABVariableFloat("ChestReward.Crafting.NormalKeyChest.CraftingKey.Uncommon", 200f, null, null);
    public static readonly ABVariableFloat CRAFTING_KEY_CHEST_WEIGHT_RARE = new ABVariableFloat("ChestReward.Crafting.NormalKeyChest.CraftingKey.Rare", 40f, null, null);
    public static readonly ABVariableFloat CRAFTING_KEY_CHEST_WEIGHT_SUPER_RARE = new ABVariableFloat("ChestReward.Crafting.NormalKeyChest.CraftingKey.SuperRare", 0.0f, null, null);
    public static readonly ABVariableString SWEEPSTAKES_RULES_URL = new ABVariableString("Sweepstakes.RulesURL", "https://studio.example/privacy-policy/coin-dozer-sweepstakes/");
    /// <summary>
    /// Sweepstakes unlock level 10, with no nullable values.
    /// </summary>
    public static readonly ABVariableInt SWEEPSTAKES_UNLOCK_LEVEL = new ABVariableInt("Sweepstakes.UnlockLevel", 10, null, null);
    /// <summary>
    /// Cloud-save heartbeat 300, and the metrics heartbeat toggle is on.
    /// </summary>
    public static readonly ABVariableInt CLOUD_SAVE_AUTO_POST_HEARTBEAT = new ABVariableInt("Cloudsave.HeartBeatDuration", 300, null, null);
    public static readonly ABVariableBool METRICS_HEARTBEAT_ENABLED = new ABVariableBool("CyleBex.Metrics.HeartbeatEnabled", true);
    /// <summary>
    /// DLC debug auto-download skip defaults to false.
    /// </summary>
    public static readonly ABVariableBool DLC_DEBUG_SKIP_AUTO_DOWNLOAD = new ABVariableBool("DLC.Debug.SkipAutoDownload", false);
    /// <summary>
    /// Models to activate is a single string naming churn; the churn threshold trigger is 0.1.
    /// </summary>
    public static readonly ABVariableString REAL_TIME_PREDICTION_MODELS_TO_ACTIVATE = new ABVariableString("RealtimePredictionModels.Activate", "churn");
    public static readonly ABVariableFloat REAL_TIME_PREDICTION_CHURN_THRESHOLD_TRIGGER = new ABVariableFloat("RealtimePredictionModels.Churn.ThresholdTriggered.Value", 0.1f, null, null);
    /// <summary>
    /// Metric sending is on, the disabled-events string is empty by default, and both random
    /// sampling thresholds are 100.
    /// </summary>
    public static readonly ABVariableBool LEANPLUM_METRICS_ENABLED = new ABVariableBool("SendLeanplumMetrics", true);
    public static readonly ABVariableString LEANPLUM_DISABLED_EVENTS = new ABVariableString("DisabledMetricEvents", string.Empty);
    public static readonly ABVariableInt RANDOM_SAMPLING_THRESHOLD_LEANPLUM = new ABVariableInt("CyleBex.Metrics.RandomSamplingThreshold.Leanplum", 100, null, null);
    public static readonly ABVariableInt RANDOM_SAMPLING_THRESHOLD_GCMETRICS = new ABVariableInt("CyleBex.Metrics.RandomSamplingThreshold.GCMetrics", 100, null, null);
    /// <summary>
    /// Private static bool initialised to false, shared by the whole class.
    /// </summary>
    private static bool s_initialize_called = false;
    /// <summary>
    /// Server communications mode defaults to the string Release; the accounts and sweepstakes
    /// production and development URL pairs share the same two defaults.
    /// </summary>
    public static readonly ABVariableString SERVER_COMMUNICATIONS_MODE = new ABVariableString("CyleBex.Server.Mode", "Release");
    public static readonly ABVariableString ACCOUNTS_PRODUCTION_URL = new ABVariableString("CyleBex.Accounts.ProductionURL", "gcs://core.studio.example/core.php");
    public static readonly ABVariableString ACCOUNTS_DEVELOPMENT_URL = new ABVariableString("CyleBex.Accounts.DevelopmentURL", "gcs://core-dev.studio.example/core.php");
    public static readonly ABVariableString CROSS_PROMO_VERSION = new ABVariableString("CrossPromo.CrossPromoVersion", "2-01");
    public static readonly ABVariableArrayString CROSS_PROMO_CAMPAIGN_WATERFALL = new ABVariableArrayString("CrossPromo.CrossPromoCampaignWaterfall", "CrossPromo_CDToast_T2R,CrossPromo_CDToast_CDC");
    /// <summary>
    /// Churn model settings: a version string, run time 86400 with expiry after run time on, event
    /// buffer 100, recurring reports at 60 or every 50 events, report on max buffer off, and
    /// prediction buffer 10.
    /// </summary>
    public static readonly ABVariableString MODEL_CHURN_VERSION = new ABVariableString("CyleBex.RealTimePrediction.Models.churn.Version", "77669dc");
    public static readonly ABVariableInt MODEL_CHURN_RUN_TIME_SECONDS = new ABVariableInt("CyleBex.RealTimePrediction.Models.churn.RunTime", 86400, null, null);
    public static readonly ABVariableBool MODEL_CHURN_EXPIRE_AFTER_RUN_TIME = new ABVariableBool("CyleBex.RealTimePrediction.Models.churn.ExpireAfterRunTime", true);
    public static readonly ABVariableInt MODEL_CHURN_EVENT_BUFFER_COUNT = new ABVariableInt("CyleBex.RealTimePrediction.Models.churn.EventBuffer", 100, null, null);
    public static readonly ABVariableInt MODEL_CHURN_RECURRING_TIME_COUNT_ACTIVATOR = new ABVariableInt("CyleBex.RealTimePrediction.Models.churn.RecurringReportTime", 60, null, null);
    public static readonly ABVariableInt MODEL_CHURN_RECURRING_EVENT_COUNT_ACTIVATOR = new ABVariableInt("CyleBex.RealTimePrediction.Models.churn.RecurringReportEventCount", 50, null, null);
    public static readonly ABVariableBool MODEL_CHURN_REPORT_ON_MAX_BUFFER = new ABVariableBool("CyleBex.RealTimePrediction.Models.churn.ReportOnMaxBuffer", false);
    public static readonly ABVariableInt MODEL_CHURN_PREDICTION_BUFFER_COUNT = new ABVariableInt("CyleBex.RealTimePrediction.Models.churn.PredictionBuffer", 10, null, null);
    /// <summary>
    /// Sweepstakes server feature is off by default.
    /// </summary>
    public static readonly ABVariableBool SWEEPSTAKES_ENABLED = new ABVariableBool("CyleBex.Sweepstakes.Enabled", false);
    public static readonly ABVariableString SWEEPSTAKES_PRODUCTION_URL = new ABVariableString("CyleBex.Sweepstakes.ProductionURL", "gcs://core.studio.example/core.php");
    public static readonly ABVariableString SWEEPSTAKES_DEVELOPMENT_URL = new ABVariableString("CyleBex.Sweepstakes.DevelopmentURL", "gcs://core-dev.studio.example/core.php");
    /// <summary>
    /// Consent prompt and decline button both default to off, message version is 0, and the message
    /// and update texts are plain strings.
    /// </summary>
    public static readonly ABVariableBool GDPR_PROMPT_ENABLED = new ABVariableBool("CyleBex.GDPR.PermissionDialogEnabled", false);
    public static readonly ABVariableBool GDPR_DECLINE_BUTTON_ENABLED = new ABVariableBool("CyleBex.GDPR.ButtonDeclineEnabled", false);
    public static readonly ABVariableInt GDPR_MESSAGE_VERSION = new ABVariableInt("CyleBex.GDPR.MessageVersion", 0, null, null);
    public static readonly ABVariableString GDPR_MESSAGE_TEXT = new ABVariableString("CyleBex.GDPR.MessageText", " is a free game that is supported by the ads we and others display. To do this, we work with a variety of online advertising partners who collect data from users of our games and other games to show you ads that are relevant to your interests. Do not install or launch our games unless you consent to this use and sharing of data, as further explained in our Privacy Policy. https://studio.example/privacy");
    public static readonly ABVariableString GDPR_UPDATE_TEXT = new ABVariableString("CyleBex.GDPR.UpdateText", "We have updated our Privacy Policy.  Please take a few minutes to review these updates before continuing.  By Accepting, you acknowlege and consent to our updated Privacy Policy.  https://studio.example/privacy");
    /// <summary>
    /// Feedback mail settings: fail limit 3 and port 587, the usual SMTP submission port;
    /// recipient, password and user name default to string.Empty.
    /// </summary>
    public static readonly ABVariableInt FEEDBACK_FAIL_LIMIT = new ABVariableInt("Feedback.FailLimit", 3, null, null);
    public static readonly ABVariableString FEEDBACK_RECIPIENT_EMAIL = new ABVariableString("Feedback.RecipientEmail", string.Empty);
    public static readonly ABVariableString FEEDBACK_SENDER_EMAIL = new ABVariableString("Feedback.SenderEmail", "feedback@studio.example");
    public static readonly ABVariableString FEEDBACK_SENDER_HOST = new ABVariableString("Feedback.SenderHost", "email-smtp.us-east-1.amazonaws.com");
    public static readonly ABVariableString FEEDBACK_SENDER_PASSWORD = new ABVariableString("Feedback.SenderPassword", string.Empty);
    public static readonly ABVariableInt FEEDBACK_SENDER_PORT = new ABVariableInt("Feedback.SenderPort", 587, null, null);
    public static readonly ABVariableString FEEDBACK_SENDER_USER_NAME = new ABVariableString("Feedback.SenderUserName", string.Empty);
}
