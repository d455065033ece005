using System;
using System.Collections.Generic;
using CyleBex;
using UnityEngine;

namespace CyleBex.Sweepstakes
{
	/// <summary>
	/// Canned server responses for use with Unity Unit Testing of the sweepstakes client.
	///    Each table mimics a server reply so the sweepstakes client produces specific outputs.
	///    This data can get accessed via coroutines and used as both testing data and testing results.
	/// </summary>
	public class SweepstakesUnitTestTables
	{
		#region Testing Variables

		//	TEST DATA TABLES
		public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Gets or sets the base date_1.
		/// </summary>
		/// <value>The base date_1.</value>
		public static string BaseDate_1 { get; set; }

		/// <summary>
		/// Gets or sets the base date_2.
		/// </summary>
		/// <value>The base date_2.</value>
		public static string BaseDate_2 { get; set; }

		/// <summary>
		/// Gets or sets the base date_3.
		/// </summary>
		/// <value>The base date_3.</value>
		public static string BaseDate_3 { get; set; }

		/// <summary>
		/// Gets or sets the base date_4.
		/// </summary>
		/// <value>The base date_4.</value>
		public static string BaseDate_4 { get; set; }

		/// <summary>
		/// Sets the default dates to use throughout the code as necessary.
		/// </summary>
		private static void set_default_dates()
		{
			// DateTime.Now reads local wall-clock time, not UTC, so the stored strings follow the
			// machine's time zone. Subtracting three hours puts BaseDate_1 in the past; with the
			// clock at 12:00 it formats as 09:00 on the same day. The result, history and
			// promotion tables use this past value for their ends, drawing_date and start fields.
			DateTime d1 = DateTime.Now - TimeSpan.FromHours(3);
			// BaseDate_2 is one day ahead. Paired with BaseDate_1 it forms a window that is
			// already open, for example opening three hours ago and closing 24 hours from now,
			// which spans 27 hours in total.
			DateTime d2 = DateTime.Now + TimeSpan.FromDays(1);
			// BaseDate_3 uses the same one-day offset as BaseDate_2 but reads the clock again, so
			// the two strings match unless the seconds digit ticks between the two Now calls.
			// Tables use BaseDate_3 as a start and BaseDate_4 as an end to make a window that
			// opens only in the future.
			DateTime d3 = DateTime.Now + TimeSpan.FromDays(1);
			// BaseDate_4 is two days ahead, so it closes the BaseDate_3 window one day after that
			// window opens, for example opening at +24 h and closing at +48 h.
			DateTime d4 = DateTime.Now + TimeSpan.FromDays(2);

			// Formatting drops fractional seconds, so each stored time is cut to whole seconds.
			// The call passes no culture, so the current culture's calendar and time separator
			// replace the ':' placeholders in DATE_TIME_FORMAT.
			BaseDate_1 = d1.ToString (DATE_TIME_FORMAT);
			// All four properties are overwritten here, including any that a test set by hand. The
			// uncalculated pending-results getter checks BaseDate_3 rather than BaseDate_1, so if
			// a test set only BaseDate_1, that getter still calls this method and resets
			// BaseDate_1.
			BaseDate_2 = d2.ToString (DATE_TIME_FORMAT);
			// Because this method sets all four strings together, a guard that checks either
			// BaseDate_1 or BaseDate_3 sees the filled state after it runs, and each getter can
			// pick whichever date it reads.
			BaseDate_3 = d3.ToString (DATE_TIME_FORMAT);
			// Nothing in the class clears these values again, so the four strings keep the times
			// from the first call for as long as the static state lives. Later getters reuse them
			// and do not read the clock again.
			BaseDate_4 = d4.ToString (DATE_TIME_FORMAT);
		}

		/// <summary>
		/// Claim-entry reply whose claimed list holds one award of 10 entries for GUID1. Its
		/// available_entries list still offers two entries: entry_GUID2 under GUID1, open from
		/// BaseDate_1 to BaseDate_2, and entry_GUID3 under GUID2, open from BaseDate_3 to
		/// BaseDate_4. This getter reads the BaseDate properties without calling set_default_dates,
		/// so its dates are whatever an earlier guarded getter or a test assigned, and they are
		/// null if neither has happened yet.
		/// </summary>
		public static Dictionary<string, object> TEST_CLAIM_ENTRY_SINGLE_HASHTABLE
		{
			// Each get builds a new tree, so a test may change the returned dictionaries without
			// affecting the next caller.
			get
			{
				// Here video_multiply is boxed as a float (1f), while the available-entries tables
				// box it as a string. The entry_tickets values are ints: 10 for the GUID1 entry
				// and 50 for the GUID2 entry.
				return new Dictionary<string, object> ()
				{
					{ "success", true },
					{ "data", new Dictionary<string, object>()
						{
							{ "claimed", new List<object>()
								{
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID1" },
										{ "entries_awarded", 10 }
									}
								}
							},
							{ "available_entries", new List<object>()
								{
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "entry_guid", "entry_GUID2" },
										{ "entry_type", "general" },
										{ "video_multiply", 1f },
										{ "start_date", BaseDate_1 },
										{ "end_date", BaseDate_2 },
										{ "entry_tickets", 10 }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID2" },
										{ "entry_guid", "entry_GUID3" },
										{ "entry_type", "general" },
										{ "video_multiply", 1f },
										{ "start_date", BaseDate_3 },
										{ "end_date", BaseDate_4 },
										{ "entry_tickets", 50 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Same shape as the single-claim table, but the claimed list carries two awards: 10
		/// entries for GUID1 and 25 for GUID2, 35 in total. A test can use this to see whether the
		/// client applies every element of claimed or only the first. Like the single-claim table,
		/// it reads the BaseDate strings without the set_default_dates guard.
		/// </summary>
		public static Dictionary<string, object> TEST_CLAIM_ENTRY_MULTIPLE_HASHTABLE
		{
			// Returns a new instance on each access, so the two claimed dictionaries can be
			// changed by a test without leaking into later reads.
			get
			{
				// The available_entries list is identical to the single-claim table's list, so the
				// claimed list is the only difference between the two tables, and comparing client
				// output across them isolates how claimed awards are applied.
				return new Dictionary<string, object> ()
				{
					{ "success", true },
					{ "data", new Dictionary<string, object>()
						{
							{ "claimed", new List<object>()
								{
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID1" },
										{ "entries_awarded", 10 }
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID2" },
										{ "entries_awarded", 25 }
									}
								}
							},
							{ "available_entries", new List<object>()
								{
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "entry_guid", "entry_GUID2" },
										{ "entry_type", "general" },
										{ "video_multiply", 1f },
										{ "start_date", BaseDate_1 },
										{ "end_date", BaseDate_2 },
										{ "entry_tickets", 10 }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID2" },
										{ "entry_guid", "entry_GUID3" },
										{ "entry_type", "general" },
										{ "video_multiply", 1f },
										{ "start_date", BaseDate_3 },
										{ "end_date", BaseDate_4 },
										{ "entry_tickets", 50 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Client available-entries reply whose times come from GCDateTime.UtcNow on each get
		/// rather than from the BaseDate strings, so it needs no date setup and its windows move
		/// with the clock. It lays out three five-minute windows: entry_GUID1 from now to +5 min,
		/// entry_GUID2 from +6 to +11, and entry_GUID3 from +12 to +17, with a one-minute gap
		/// between each.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_AVAILABLE_ENTRIES_HASHTABLE
		{
			// Because each field calls UtcNow separately, the start and end of one entry are read
			// a moment apart; after formatting to whole seconds they normally differ by exactly
			// the minutes added.
			get
			{
				// At the moment of the get only entry_GUID1 is open; entry_GUID2 opens six minutes
				// later, so a test that waits can watch the entries become current in order.
				// entry_GUID1 and entry_GUID2 both belong to sweepstakes GUID1, and video_multiply
				// is the string "2" in all three entries.
				return new Dictionary<string, object> ()
				{
					{ "success", true },
					{ "data", new Dictionary<string, object>()
						{
							{ "entries", new List<object>()
								{
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "entry_guid", "entry_GUID1" },
										{ "entry_type", "general" },
										{ "video_multiply", "2" },
										{ "start_date", GCDateTime.UtcNow.ToString(DATE_TIME_FORMAT) },
										{ "end_date", GCDateTime.UtcNow.AddMinutes(5).ToString(DATE_TIME_FORMAT) },
										{ "entry_tickets", 10 }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "entry_guid", "entry_GUID2" },
										{ "entry_type", "general" },
										{ "video_multiply", "2" },
										{ "start_date", GCDateTime.UtcNow.AddMinutes(6).ToString(DATE_TIME_FORMAT) },
										{ "end_date", GCDateTime.UtcNow.AddMinutes(11).ToString(DATE_TIME_FORMAT) },
										{ "entry_tickets", 10 }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID2" },
										{ "entry_guid", "entry_GUID3" },
										{ "entry_type", "general" },
										{ "video_multiply", "2" },
										{ "start_date", GCDateTime.UtcNow.AddMinutes(12).ToString(DATE_TIME_FORMAT) },
										{ "end_date", GCDateTime.UtcNow.AddMinutes(17).ToString(DATE_TIME_FORMAT) },
										{ "entry_tickets", 10 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Client promotion-info reply with two promotions, GUID1 shown as Daily and GUID2 as
		/// Weekly. Both unlock at level 5 and both use the BaseDate_1 to BaseDate_2 window. Unlike
		/// TEST_GET_PROMOTION_INFO_HASHTABLE, it carries a long disclosure text containing
		/// bracketed markup tags such as [url=...] and [-], so text display can be tested against
		/// realistic content, and its promotional_type is VirtualCurrency rather than promo1.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_PROMOTION_INFO_HASHTABLE 
		{
			// Builds the whole tree again on every access, including both copies of the long
			// disclosure string.
			get 
			{
				// Lazy date setup: the first guarded get fills all four BaseDate strings, and
				// later gets find BaseDate_1 non-empty, skip the call and reuse the same times.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Runs only when BaseDate_1 is null or empty; if a test clears BaseDate_1, the
					// next guarded get recomputes all four dates from the current clock.
					set_default_dates ();
				}

				// The reward tiers are listed out of numeric order: tier 1 comes before tier 0 for
				// GUID1, and the order is 2, 1, 0 for GUID2. This lets a test tell whether the
				// client sorts by tier or keeps list order. GUID2's grand prize has three reward
				// types, while every other tier has two. max_entries_per_drawing is 50 for GUID1
				// and 100 for GUID2.
				return new Dictionary<string, object> ()
				{
					{ "success", true },
					{ "data", new Dictionary<string, object> ()
						{
							{ "promotional_info", new List<object> ()
								{	
									new Dictionary<string, object> () {
										{ "unlock_level", 5 },
										{ "sweepstakes_guid", "GUID1" },
										{ "promotional_type", "VirtualCurrency" },
										{ "display_name", "Daily" },
										{ "promotional_rules_url", "https://sweeps.example/rules" },
										{ "disclosure_text", "NO PURCHASE NECESSARY. Must be U.S. resident; age 13+; Level 10 in Coin Dozer; and invited by Sponsor to participate. Promotion Ends 12/9/18. 100 daily winners and 500 weekly winners randomly selected to get digital Amazon.com Gift Cards (ARV $1-$500 each. [00FFFC]OFFICIAL RULES[-] Total ARV of prizes for each daily sweepstakes $415; each weekly sweepstakes $1,930.) Odds depend on no. of eligible entries. Daily sweepstakes ends 7:59pm ET each day. Weekly sweepstakes ends 7:59pm ET each Sunday. Visit [url=\"https://sweeps.example/rules\"] [00FFFC]https://sweeps.example/rules[-] [/url]for full rules, prizes, how to enter, and other restrictions." },
										{ "promotional_start_date", BaseDate_1 },
										{ "promotional_end_date", BaseDate_2 },
										{ "max_entries_per_drawing", 50 },
										{ "rewards", new List<object> () {
												new Dictionary<string, object> () {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "number_of_winners", 10 },
													{ "rewards", new List<object> () {
															new Dictionary<string, object> () {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> () {
																{ "type", "reward_type_2" },
																{ "amount", 50 }
															}
														}
													},
												},
												new Dictionary<string, object> () {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "number_of_winners", 1 },
													{ "rewards", new List<object> () {
															new Dictionary<string, object> () {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> () {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															}
														}
													}
												}
											}
										}
									},
									new Dictionary<string, object> () {
										{ "unlock_level", 5 },
										{ "sweepstakes_guid", "GUID2" },
										{ "promotional_type", "VirtualCurrency" },
										{ "display_name", "Weekly" },
										{ "promotional_rules_url", "https://sweeps.example/rules" },
										{ "disclosure_text", "NO PURCHASE NECESSARY. Must be U.S. resident; age 13+; Level 10 in Coin Dozer; and invited by Sponsor to participate. Promotion Ends 12/9/18. 100 daily winners and 500 weekly winners randomly selected to get digital Amazon.com Gift Cards (ARV $1-$500 each. [00FFFC]OFFICIAL RULES[-] Total ARV of prizes for each daily sweepstakes $415; each weekly sweepstakes $1,930.) Odds depend on no. of eligible entries. Daily sweepstakes ends 7:59pm ET each day. Weekly sweepstakes ends 7:59pm ET each Sunday. Visit [url=\"https://sweeps.example/rules\"] [00FFFC]https://sweeps.example/rules[-] [/url]for full rules, prizes, how to enter, and other restrictions." },
										{ "promotional_start_date", BaseDate_1 },
										{ "promotional_end_date", BaseDate_2 },
										{ "max_entries_per_drawing", 100 },
										{ "rewards", new List<object> () {
												new Dictionary<string, object> () {
													{ "tier", 2 },
													{ "identifier", "runner_up" },
													{ "number_of_winners", 1000 },
													{ "rewards", new List<object> () {
															new Dictionary<string, object> () {
																{ "type", "reward_type_1" },
																{ "amount", 1 }
															},
															new Dictionary<string, object> () {
																{ "type", "reward_type_2" },
																{ "amount", 5 }
															}
														}
													},
												},
												new Dictionary<string, object> () {
													{ "tier", 1 },
													{ "identifier", "first_prize" },
													{ "number_of_winners", 10 },
													{ "rewards", new List<object> () {
															new Dictionary<string, object> () {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> () {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															}
														}
													},
												},
												new Dictionary<string, object> () {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "number_of_winners", 1 },
													{ "rewards", new List<object> () {
															new Dictionary<string, object> () {
																{ "type", "reward_type_1" },
																{ "amount", 1000 }
															},
															new Dictionary<string, object> () {
																{ "type", "reward_type_2" },
																{ "amount", 5000 }
															},
															new Dictionary<string, object> () {
																{ "type", "reward_type_3" },
																{ "amount", 5 }
															}
														}
													}
												}
											}
										}
									},
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Results reply for two finished drawings, GUID3 daily with 100 user entries and GUID4
		/// weekly with 250, where the player won neither. Each result lists five prize tiers, 1 to
		/// 5, each with a single PremiumCurrency reward of 1000, 500, 100, 20 and 10 in that order,
		/// plus a list of winner display names. Tier 4 has three names, tier 5 has four, and the
		/// other tiers have one each.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_RESULTS_NOT_WINNER_HASHTABLE
		{
			// Each get creates new winner lists, so the nested List<object> instances are never
			// shared between calls.
			get
			{
				// Both results use BaseDate_1 for ends and BaseDate_2 for expires, so with the
				// default dates the drawing closed three hours ago and the result stays unexpired
				// for about one more day.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills the dates before the tree is built; if this step were skipped while
					// the dates are empty, the ends and expires values would go into the tree as
					// null.
					set_default_dates ();
				}

				// GUID3 sets is_winner to 0 with a null winner_details, while GUID4 leaves both
				// keys out, so one table covers an explicit loss and a result that omits the
				// winner fields entirely.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 0 },
										{ "winner_details", null },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
													},
												new Dictionary<string, object> {
														{ "tier", 4 },
														{ "identifier", "Honorable Mention" },
														{ "rewards", new List<object> {
																new Dictionary<string, object> {
																	{ "type", "PremiumCurrency" },
																	{ "amount", 20 }
																}
															}
														},
														{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Results reply where the player won the Grand Prize, tier 1, in both the daily GUID3 and
		/// weekly GUID4 drawings. is_winner is 1, and winner_details repeats the tier 1 entry from
		/// list_of_winners, 1000 PremiumCurrency, without its winners list. list_of_winners is the
		/// same five-tier list used in the losing table, so only the winner fields differ.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_RESULTS_1ST_WINNER_HASHTABLE
		{
			// Each get returns a separate tree, so a test that edits winner_details does not
			// change later reads.
			get
			{
				// The guard checks only BaseDate_1. If a test assigns BaseDate_1 but leaves
				// BaseDate_2 unset, set_default_dates is skipped and the expires values come out
				// null.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Refills all four BaseDate strings from DateTime.Now, not just the two that
					// this table reads.
					set_default_dates ();
				}

				// winner_details holds tier, identifier and rewards, while each list_of_winners
				// entry adds a winners list, so code that reads winner_details as a tier entry
				// sees the same shape without the names.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
										{ "tier", 1 },
										{ "identifier", "Grand Prize" },
										{ "rewards", new List<object> {
												new Dictionary<string, object> {
													{ "type", "PremiumCurrency" },
													{ "amount", 1000 }
												}
											}
										}
									} },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 1 },
												{ "identifier", "Grand Prize" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 1000 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Second-place variant: both results report is_winner 1, with winner_details for tier 2,
		/// 2nd Place, 500 PremiumCurrency, and the same five-tier list_of_winners as the other
		/// result tables. Compared with the first-place table, it lets a test tell whether the
		/// client reads the player's prize from winner_details or from the top of list_of_winners.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_RESULTS_2ND_WINNER_HASHTABLE
		{
			// Builds a new tree per get, so this winner_details dictionary is never shared with
			// the first, third, honorable-mention or consolation tables.
			get
			{
				// Same BaseDate_1 guard as the sibling result tables. The order in which they are
				// accessed does not matter, because whichever runs first fills the dates and the
				// rest reuse them.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// After this call the daily and weekly results carry identical ends and
					// expires strings, because both read BaseDate_1 and BaseDate_2.
					set_default_dates ();
				}

				// The winner_details amount of 500 matches the tier 2 row of list_of_winners, so a
				// consistency check between the two finds them equal.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 2 },
												{ "identifier", "2nd Place" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 500 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 2 },
												{ "identifier", "2nd Place" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 500 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Third-place variant: both drawings report is_winner 1 with winner_details for tier 3,
		/// 3rd Place, 100 PremiumCurrency. Only that nested dictionary differs from the first-place
		/// and second-place tables; the names, entry counts, dates and the five-tier list are
		/// unchanged.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_RESULTS_3RD_WINNER_HASHTABLE
		{
			// Returns a new dictionary on each read, like the other result variants.
			get
			{
				// Guarded on BaseDate_1 like the other result tables, so reading any of them first
				// leaves the shared dates in place for this one.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Sets all four BaseDate values, though this table reads only BaseDate_1 and
					// BaseDate_2.
					set_default_dates ();
				}

				// In this table the player's tier, 3, sits in the middle of the five listed tiers,
				// so a test sees a win that is neither the top entry nor the last one in
				// list_of_winners.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 3 },
												{ "identifier", "3rd Place" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 100 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 3 },
												{ "identifier", "3rd Place" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 100 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Honorable Mention variant: winner_details holds tier 4 with a 20 PremiumCurrency reward
		/// in both results. Tier 4 is the first of the two tiers that list more than one winner
		/// (three names), so a test covers a player's prize in a tier shared with others.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_RESULTS_HM_WINNER_HASHTABLE
		{
			// Each get rebuilds both results and their five-tier lists from scratch.
			get
			{
				// Date guard on BaseDate_1, shared with the other result variants.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Computes the dates from local time on the first guarded access only.
					set_default_dates ();
				}

				// The tier 4 rewards list in winner_details has one entry, amount 20, matching the
				// fourth row of list_of_winners.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 4 },
												{ "identifier", "Honorable Mention" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 20 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 4 },
												{ "identifier", "Honorable Mention" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 20 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Consolation variant: winner_details holds tier 5 with a 10 PremiumCurrency reward in
		/// both results. Tier 5 is the last and lowest tier listed and has four winner names, so
		/// this table covers a win in the final row of list_of_winners.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_RESULTS_CON_WINNER_HASHTABLE
		{
			// A new tree per access, so this table's winner_details never aliases another table's.
			get
			{
				// BaseDate_1 guard, so dates filled by an earlier result table are reused here
				// unchanged.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills any empty dates before the result dictionaries read BaseDate_1 and
					// BaseDate_2.
					set_default_dates ();
				}

				// Across the five winner variants, only the tier, identifier and amount inside
				// winner_details change, stepping 1000, 500, 100, 20, 10 as the tier goes from 1
				// to 5.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 5 },
												{ "identifier", "Consolation" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 10 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", 
											new Dictionary<string, object>{
												{ "tier", 5 },
												{ "identifier", "Consolation" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "PremiumCurrency" },
															{ "amount", 10 }
														}
													}
												}
											} 
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Client user-history reply with thirteen sweepstakes, GUID0 to GUID12, each with a
		/// claim_state, drawing_date BaseDate_1, expire_date BaseDate_2, an award type and amount,
		/// and placeholder hashed email and name strings. GUID0 uses the bare literal 2 as its
		/// claim_state while the rest use SweepstakesConstants values, and GUID8 to GUID12 share
		/// CLAIM_STATE_PROCESSED, so the list holds duplicate states. Award types vary among three
		/// strings and amounts range from 55 to 50000.
		/// </summary>
		public static Dictionary<string, object> TEST_CLIENT_GET_USER_HISTORY_SUCCESS_CLAIM_STATES_HASHTABLE
		{
			// A new list is built per get, so a test may remove entries to narrow the states it
			// checks.
			get
			{
				// Guarded on BaseDate_1, so the drawing and expire dates match those in the result
				// tables read earlier in the same run.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills the dates first; otherwise all thirteen drawing_date and expire_date
					// values would be null.
					set_default_dates ();
				}

				//test data defines pretty much every state a sweep could be in.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "sweepstakes", new List<object> {
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID0" },
										{ "claim_state", 2 },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 2000 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_SHOW_RESULTS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "PremiumCurrency" },
										{ "award_amount", 9999 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID2" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_ACKNOWLEDGE_RESULTS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 4000 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID3" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_REQUEST_CLAIM },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID4" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_RECEIVED_CLAIM },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 10000 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID5" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PAYMENT_IN_PROGRESS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 50000 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID6" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_TAX_INFO_AND_PAYMENT_INFO_REQUIRED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID7" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_REJECTED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "PremiumCurrency" },
										{ "award_amount", 99 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID8" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 200 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID9" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 100 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID10" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 100 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID11" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 100 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID12" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "AmazonGiftCard" },
										{ "award_amount", 100 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									}
								}
							},
							{ "yearly_winnings", new Dictionary<string, object>() {
									{ "year", 1970 },
									{ "amount", 1500.5f },
									{ "amount_type", "#USD" }
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Active-sweepstakes reply with enabled true and two active drawings. GUID1 is daily and
		/// open from BaseDate_1 to BaseDate_2, and it carries an auto_enter rule pointing at GUID2
		/// with num_tickets 50 and award_tickets 20. GUID2 is weekly, with a window from BaseDate_3
		/// to BaseDate_4 that has not opened yet, and it has no auto_enter key. The reply has no
		/// accessible key, unlike the inaccessible and none-available tables.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_ACTIVE_SWEEPSTAKES_HASHTABLE
		{
			// Builds a new dictionary on every get.
			get
			{
				// Guarded on BaseDate_1 although it also reads BaseDate_3 and BaseDate_4; this
				// works because set_default_dates fills all four together.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// After this call GUID1's window is open and GUID2's lies in the future, for
					// example +24 h to +48 h.
					set_default_dates ();
				}

				// With the defaults, one drawing is current and one is upcoming, so a test can
				// check how the client tells the two apart.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "enabled", true },
							{ "active", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID1" },
										{ "type", "daily" },
										{ "starts", BaseDate_1 },
										{ "ends", BaseDate_2 },
										{ "auto_enter", new List<object> {
												new Dictionary<string, object> {
													{ "sweepstakes_guid", "GUID2" },
													{ "num_tickets", 50 },
													{ "award_tickets", 20 }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID2" },
										{ "type", "weekly" },
										{ "starts", BaseDate_3 },
										{ "ends", BaseDate_4 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Available-entries reply with three entries. entry_GUID1, under GUID1, has type video
		/// with video_multiply "5" and is open from BaseDate_1 to BaseDate_2. entry_GUID2, also
		/// under GUID1, and entry_GUID3, under GUID2, are general entries with video_multiply "1"
		/// in the future BaseDate_3 to BaseDate_4 window, with 10 and 50 tickets. There is no date
		/// guard, so it depends on the BaseDate values being set before the get.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_AVAILABLE_ENTRIES_HASHTABLE
		{
			// Returns a new dictionary per get; the dates it reads are whatever the shared
			// properties hold at that moment.
			get
			{
				// With the defaults, only the video entry is current, which gives one entry whose
				// multiplier applies now and two that are not yet open.
				return new Dictionary<string, object> ()
				{
					{ "success", true },
					{ "data", new Dictionary<string, object>()
						{
							{ "entries", new List<object> ()
								{
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "entry_guid", "entry_GUID1" },
										{ "entry_type", "video" },
										{ "video_multiply", "5" },
										{ "start_date", BaseDate_1 },
										{ "end_date", BaseDate_2 },
										{ "entry_tickets", 10 }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "entry_guid", "entry_GUID2" },
										{ "entry_type", "general" },
										{ "video_multiply", "1" },
										{ "start_date", BaseDate_3 },
										{ "end_date", BaseDate_4 },
										{ "entry_tickets", 10 }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID2" },
										{ "entry_guid", "entry_GUID3" },
										{ "entry_type", "general" },
										{ "video_multiply", "1" },
										{ "start_date", BaseDate_3 },
										{ "end_date", BaseDate_4 },
										{ "entry_tickets", 50 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Promotion-info reply with the same two promotions, reward tiers and entry limits as the
		/// client version, but with a short disclosure string, promotional_type promo1 and a plain
		/// rules link. Both promotions run from BaseDate_1 to BaseDate_2 and unlock at level 5.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_PROMOTION_INFO_HASHTABLE
		{
			// A new instance per get, like the other date-bearing tables.
			get
			{
				// BaseDate_1 guard; the promotion window opens three hours before the first
				// guarded access and closes one day after it.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills the four dates from the local clock if they are empty.
					set_default_dates ();
				}

				// As in the client version, GUID1 has tiers 1 and 0, and GUID2 has tiers 2, 1 and
				// 0, with 1000, 10 and 1 winners. Its grand prize carries three reward types.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "promotional_info", new List<object> {
									new Dictionary<string, object>{
										{ "unlock_level", 5 },
										{ "sweepstakes_guid", "GUID1" },
										{ "promotional_type", "promo1" },
										{ "display_name", "Daily" },
										{ "promotional_rules_url", "http://www.studio.example" },
										{ "disclosure_text", "A bunch of legalese." },
										{ "promotional_start_date", BaseDate_1 },
										{ "promotional_end_date", BaseDate_2 },
										{ "max_entries_per_drawing", 50 },
										{ "rewards", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "number_of_winners", 10 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 50 }
															}
														}
													},
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "number_of_winners", 1 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															}
														}
													}
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "unlock_level", 5 },
										{ "sweepstakes_guid", "GUID2" },
										{ "promotional_type", "promo1" },
										{ "display_name", "Weekly" },
										{ "promotional_rules_url", "http://www.studio.example" },
										{ "disclosure_text", "A bunch of legalese." },
										{ "promotional_start_date", BaseDate_1 },
										{ "promotional_end_date", BaseDate_2 },
										{ "max_entries_per_drawing", 100 },
										{ "rewards", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "runner_up" },
													{ "number_of_winners", 1000 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 1 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 5 }
															}
														}
													},
												},
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "first_prize" },
													{ "number_of_winners", 10 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															}
														}
													},
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "number_of_winners", 1 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 1000 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 5000 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_3" },
																{ "amount", 5 }
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Partial promotion-info reply: only the Daily GUID1 promotion is present and the Weekly
		/// GUID2 entry is left out, so the client receives fewer promotions than the full table
		/// supplies.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_PROMOTION_INFO_PARTIAL_DATA_HASHTABLE
		{
			// Builds the single-promotion tree fresh on every access.
			get
			{
				// Same BaseDate_1 guard as the full promotion table, so both tables report the
				// same window when read in one run.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills the dates before the window fields read them.
					set_default_dates ();
				}

				// The remaining GUID1 promotion is field-for-field the same as in
				// TEST_GET_PROMOTION_INFO_HASHTABLE, with max_entries_per_drawing 50 and tiers 1
				// and 0.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "promotional_info", new List<object> {
									new Dictionary<string, object>{
										{ "unlock_level", 5 },
										{ "sweepstakes_guid", "GUID1" },
										{ "promotional_type", "promo1" },
										{ "display_name", "Daily" },
										{ "promotional_rules_url", "http://www.studio.example" },
										{ "disclosure_text", "A bunch of legalese." },
										{ "promotional_start_date", BaseDate_1 },
										{ "promotional_end_date", BaseDate_2 },
										{ "max_entries_per_drawing", 50 },
										{ "rewards", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "number_of_winners", 10 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 50 }
															}
														}
													},
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "number_of_winners", 1 },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Pending-results reply where the player won daily GUID3 and lost weekly GUID4. GUID3's
		/// winner_details has a url key holding an empty string, a tier given as the string "1" and
		/// two rewards of 10, but no identifier key. GUID4 has is_winner 0 and a null
		/// winner_details. Both list tier 1 runner_up with three winners and tier 0 grand_prize
		/// with one winner and three rewards. There is no unprocessed key.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_PENDING_RESULTS_HASHTABLE
		{
			// Each get builds new dictionaries for both results.
			get
			{
				// BaseDate_1 guard; both results share the ends and expires values.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Runs only on the first guarded access, or after a test clears BaseDate_1.
					set_default_dates ();
				}

				// The tier in winner_details is a string here but an int in list_of_winners, so
				// matching it to tier 1 needs a conversion; its two rewards of 10 equal the tier 1
				// rewards in the list.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", new Dictionary<string, object> {
												{ "url", string.Empty },
												{ "tier", "1" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "reward_type_1" },
															{ "amount", 10 }
														},
														new Dictionary<string, object> {
															{ "type", "reward_type_2" },
															{ "amount", 10 }
														}
													}
												}
											}
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "Winner1", "Winner2", "Winner3" } }
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_3" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "Winner0" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 0 },
										{ "winner_details", null },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "Winner1", "Winner2", "Winner3" } }
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_3" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "Winner0" } }
												}
											}
										}
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Pending-results reply in which no results are ready: results is an empty list, and
		/// unprocessed holds GUID5 daily with 100 user entries and GUID6 weekly with 250. Both have
		/// ends BaseDate_3 and expires BaseDate_4, so with the defaults each drawing ends one day
		/// after the first guarded access.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_PENDING_RESULTS_UNCALCULATED_HASHTABLE
		{
			// A new instance per get, so a test may fill the empty results list without affecting
			// later reads.
			get
			{
				// The guard checks BaseDate_3 because this table reads only BaseDate_3 and
				// BaseDate_4. It still sets BaseDate_1 and BaseDate_2 when it runs.
				if (string.IsNullOrEmpty(BaseDate_3))
				{
					// Replaces all four dates, so a hand-set BaseDate_1 is overwritten if
					// BaseDate_3 was empty.
					set_default_dates ();
				}

				// The unprocessed entries carry no is_winner, winner_details or list_of_winners
				// keys, only name, description, entry count, type and dates.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
								}
							},
							{ "unprocessed", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID5" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_3 },
										{ "expires", BaseDate_4 }
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID6" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_3 },
										{ "expires", BaseDate_4 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Pending-results reply combining both cases: results holds the same GUID3 win and GUID4
		/// loss as TEST_GET_PENDING_RESULTS_HASHTABLE, and unprocessed holds the same GUID5 and
		/// GUID6 entries as the uncalculated table, so one reply carries drawings that are finished
		/// and drawings that are still pending.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_PENDING_RESULTS_BOTH_HASHTABLE
		{
			// Builds all four result dictionaries fresh on each get.
			get
			{
				// Guarded on BaseDate_1 while also reading BaseDate_3 and BaseDate_4. If a test
				// set only BaseDate_1, the call is skipped and the unprocessed dates come out
				// null.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills all four dates together, so the finished results use the past window
					// and the pending ones use the future window.
					set_default_dates ();
				}

				// With the defaults, GUID3 and GUID4 ended three hours ago and GUID5 and GUID6 end
				// about a day from now, a 27-hour gap between the two groups.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 1 },
										{ "winner_details", new Dictionary<string, object> {
												{ "url", string.Empty },
												{ "tier", "1" },
												{ "rewards", new List<object> {
														new Dictionary<string, object> {
															{ "type", "reward_type_1" },
															{ "amount", 10 }
														},
														new Dictionary<string, object> {
															{ "type", "reward_type_2" },
															{ "amount", 10 }
														}
													}
												}
											}
										},
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "Winner1", "Winner2", "Winner3" } }
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_3" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "Winner0" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "is_winner", 0 },
										{ "winner_details", null },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "runner_up" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 10 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "Winner1", "Winner2", "Winner3" } }
												},
												new Dictionary<string, object> {
													{ "tier", 0 },
													{ "identifier", "grand_prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "reward_type_1" },
																{ "amount", 100 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_2" },
																{ "amount", 500 }
															},
															new Dictionary<string, object> {
																{ "type", "reward_type_3" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "Winner0" } }
												}
											}
										}
									}
								}
							},
							{ "unprocessed", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID5" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_3 },
										{ "expires", BaseDate_4 }
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID6" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_3 },
										{ "expires", BaseDate_4 }
									}
								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// Pending-results reply where neither result has is_winner or winner_details keys. Both
		/// GUID3 daily and GUID4 weekly carry the five-tier PremiumCurrency list_of_winners, and
		/// there is no unprocessed key. This matches the GUID4 shape of the losing results table,
		/// applied to both drawings.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_PENDING_RESULTS_LOCAL_HASHTABLE
		{
			// A new tree per get, so a test that adds winner fields to one result changes only its
			// own copy.
			get
			{
				// BaseDate_1 guard shared with the other pending and result tables.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Sets the dates if empty; the ends and expires values here match the other
					// result tables in the same run.
					set_default_dates ();
				}

				// Leaving out the winner keys means the player's outcome must be judged without
				// them, for example from list_of_winners alone.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "results", new List<object> {
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID3" },
										{ "name", "Previous Daily" },
										{ "description", "Description of Daily" },
										{ "user_entries", 100 },
										{ "type", "daily" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									},
									new Dictionary<string, object>{
										{ "sweepstakes_guid", "GUID4" },
										{ "name", "Previous Weekly" },
										{ "description", "Description of Weekly" },
										{ "user_entries", 250 },
										{ "type", "weekly" },
										{ "ends", BaseDate_1 },
										{ "expires", BaseDate_2 },
										{ "list_of_winners", new List<object> {
												new Dictionary<string, object> {
													{ "tier", 1 },
													{ "identifier", "Grand Prize" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 1000 }
															}
														}
													},
													{ "winners", new List<object> { "NameyName#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 2 },
													{ "identifier", "2nd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 500 }
															}
														}
													},
													{ "winners", new List<object> { "SilverMedal#123456789" } }
												},
												new Dictionary<string, object> {
													{ "tier", 3 },
													{ "identifier", "3rd Place" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 100 }
															}
														}
													},
													{ "winners", new List<object> { "NoOneLikes3rd#000000000" } }
												},
												new Dictionary<string, object> {
													{ "tier", 4 },
													{ "identifier", "Honorable Mention" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 20 }
															}
														}
													},
													{ "winners", new List<object> { "GonerDonner#101010101", "WTF-IR1#999999999", "BlingMeNow#444455550" } }
												},
												new Dictionary<string, object> {
													{ "tier", 5 },
													{ "identifier", "Consolation" },
													{ "rewards", new List<object> {
															new Dictionary<string, object> {
																{ "type", "PremiumCurrency" },
																{ "amount", 10 }
															}
														}
													},
													{ "winners", new List<object> { "IHazCoinz#111111111", "TooManyJr#222222222", "NedoriusIII#333333333", "SpecialSnowflake#314159235" } }
												}
											}
										}
									}

								}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// User-history reply with nine sweepstakes, GUID0 to GUID8. Every entry has award_type
		/// RealMoney with amount 55 and the same hashes and dates, so claim_state is the only field
		/// that changes. GUID0 uses the bare literal 9 while the others use SweepstakesConstants
		/// values, and there is one entry per named state, including CLAIM_STATE_PROCESSED once.
		/// yearly_winnings holds a float amount of 1500.5.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_USER_HISTORY_SUCCESS_CLAIM_STATES_HASHTABLE
		{
			// Builds the nine-entry list afresh on every get.
			get
			{
				// BaseDate_1 guard; drawing_date and expire_date read BaseDate_1 and BaseDate_2.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// Fills the dates so no history entry carries null date fields.
					set_default_dates ();
				}

				// Keeping award type and amount fixed lets a test group or count entries by
				// claim_state alone, nine entries with nine different state values.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "sweepstakes", new List<object> {
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID0" },
										{ "claim_state", 9 },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_SHOW_RESULTS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID2" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_ACKNOWLEDGE_RESULTS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID3" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_REQUEST_CLAIM },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID4" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_RECEIVED_CLAIM },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID5" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PAYMENT_IN_PROGRESS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID6" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_TAX_INFO_AND_PAYMENT_INFO_REQUIRED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID7" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_REJECTED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID8" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									}
								}
							},
							{ "yearly_winnings", new Dictionary<string, object> {
										{ "year", 1970 },
										{ "amount", 1500.5f },
										{ "amount_type", "#USD" }
									}
							}
						}
					}
				};
			}
		}

		/// <summary>
		/// User-history reply with five entries that vary several fields at once: GUID1
		/// SHOW_RESULTS, GUID5 and GUID10 both PAYMENT_IN_PROGRESS, GUID100 REJECTED and GUID101
		/// PROCESSED. The dates, hashed email, hashed name and award type differ between entries,
		/// including one RealMoneyWeekly award of 500. The award amounts sum to 55 + 10 + 500 + 55
		/// + 55 = 675. In yearly_winnings, amount is the int 1500 rather than a float, and
		/// amount_type is a plain word instead of the symbol-prefixed string used in the other
		/// history tables.
		/// </summary>
		public static Dictionary<string, object> TEST_GET_USER_HISTORY_SUCCESS_MULTIPLE_VALUES_HASHTABLE
		{
			// Returns a new instance on each access.
			get
			{
				// BaseDate_1 guard, though entries also read BaseDate_3 and BaseDate_4;
				// set_default_dates fills all four together.
				if (string.IsNullOrEmpty(BaseDate_1))
				{
					// After this call the expire dates fall into three groups, BaseDate_2,
					// BaseDate_3 and BaseDate_4, which gives expiries at about +1 day and +2 days.
					set_default_dates ();
				}

				// The hashed fields repeat in different pairs (hash_1 appears with name_1 and with
				// name_3, and hash_3 with name_2 and with name_3), so grouping by email hash and
				// grouping by name hash give different groups.
				return new Dictionary<string, object>() {
					{ "success", true },
					{ "data", new Dictionary<string, object> {
							{ "sweepstakes", new List<object> {
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID1" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_SHOW_RESULTS },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_2 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID5" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PAYMENT_IN_PROGRESS },
										{ "drawing_date", BaseDate_2 },
										{ "expire_date", BaseDate_3 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 10 },
										{ "hashed_email_address", "hash_2" },
										{ "hashed_full_name", "name_1" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID10" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PAYMENT_IN_PROGRESS },
										{ "drawing_date", BaseDate_2 },
										{ "expire_date", BaseDate_3 },
										{ "award_type", "RealMoneyWeekly" },
										{ "award_amount", 500 },
										{ "hashed_email_address", "hash_1" },
										{ "hashed_full_name", "name_3" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID100" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_REJECTED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_4 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_3" },
										{ "hashed_full_name", "name_2" }
									},
									new Dictionary<string, object> {
										{ "sweepstakes_guid", "GUID101" },
										{ "claim_state", (int)SweepstakesConstants.CLAIM_STATE_PROCESSED },
										{ "drawing_date", BaseDate_1 },
										{ "expire_date", BaseDate_4 },
										{ "award_type", "RealMoney" },
										{ "award_amount", 55 },
										{ "hashed_email_address", "hash_3" },
										{ "hashed_full_name", "name_3" }
									}
								}
							},
							{ "yearly_winnings", new Dictionary<string, object> {
										{ "year", 5 },
										{ "amount", 1500 },
										{ "amount_type", "SomeCurrencyType" }
									}
							}
						}
					}
				};
			}
		}

		#endregion

		//	ERROR DATA TABLES
		#region 

		public readonly static Dictionary<string, object> TEST_ACKNOWLEDGE_RESULTS_FULL_SUCCESS_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "acknowledged", new List<object>()
						{ 
							"GUID3",
							"GUID4"
						}
					}
				}
			}
		};

		/// <summary>
		/// Partial acknowledge reply: GUID3 is in acknowledged and GUID4 in failed, while the
		/// full-success table above lists both in acknowledged. These GUIDs match the results in
		/// the pending and result tables, so an acknowledge test can follow one of them. It is a
		/// shared static instance, so changes to its lists persist for later readers.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_ACKNOWLEDGE_RESULTS_PARTIAL_SUCCESS_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "acknowledged", new List<object>()
						{ 
							"GUID3"
						}
					},
					{ "failed", new List<object>()
						{
							"GUID4"
						}
					}
				}
			}
		};

		/// <summary>
		/// Acknowledge reply where both GUID3 and GUID4 are in failed and there is no acknowledged
		/// key, so a reader looking for acknowledged finds it missing rather than empty.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_ACKNOWLEDGE_RESULTS_FULL_FAIL_LIST_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "failed", new List<object>() 
						{
							"GUID3",
							"GUID4"
						}
					}
				}
			}
		};

		/// <summary>
		/// Acknowledge reply with success still true but an err object holding code 11 and no data
		/// key, so the error is carried by err and not by the success flag.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_ACKNOWLEDGE_RESULTS_FULL_FAIL_ERROR_CODE_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Claim-entry reply where GUID1 received 10 entries and available_entries is an empty
		/// list, the case where nothing remains to claim. As a static field it needs no date setup.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_CLAIM_ENTRY_NO_MORE_ENTRIES_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "claimed", new List<object> {
							new Dictionary<string, object> {
								{ "sweepstakes_guid", "GUID1" },
								{ "entries_awarded", 10 }
							}
						}
					},
					{ "available_entries", new List<object>() { }  }
				}
			}
		};

		/// <summary>
		/// Claim-entry error reply: success true, err code 11 with a placeholder message, and no
		/// data.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_CLAIM_ENTRY_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Claim-reward reply whose data holds only claim_state, the PROCESSED constant cast to int
		/// so that the boxed value is an int like the literal states.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_CLAIM_REWARD_SUCCESS_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "claim_state", (int) SweepstakesConstants.CLAIM_STATE_PROCESSED }
				}
			}
		};

		/// <summary>
		/// Claim-reward reply returning the bare literal 6 as claim_state, in place of the
		/// PROCESSED constant used in the success table.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_CLAIM_REWARD_UNEXPECTED_CLAIM_STATE_RETURNED_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "claim_state", 6 }
				}
			}
		};
		
		/// <summary>
		/// Claim-reward error reply with err code 12. Code 12 appears in the claim-reward,
		/// tax-info, submit and verify error tables, while the other error tables use 11.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_CLAIM_REWARD_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 12 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Active-sweepstakes reply with enabled false and no accessible or active keys, so data
		/// holds a single flag.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_ACTIVE_SWEEPSTAKES_SYSTEM_DISABLED_HASHTABLE = new Dictionary<string, object>() {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "enabled", false }
				}
			}
		};

		/// <summary>
		/// Active-sweepstakes reply with enabled true and accessible false, with no active list or
		/// unlock_level.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_ACTIVE_SWEEPSTAKES_SYSTEM_INACCESSIBLE_HASHTABLE = new Dictionary<string, object>() {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "enabled", true },
					{ "accessible", false }
				}
			}
		};

		/// <summary>
		/// Active-sweepstakes reply that is enabled and accessible, with unlock_level 5 and an
		/// empty active list, so there are no drawings to show.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_ACTIVE_SWEEPSTAKES_NONE_AVAILABLE_HASHTABLE = new Dictionary<string, object>() {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "enabled", true },
					{ "accessible", true },
					{ "unlock_level", 5 },
					{ "active", new List<object> {} }
				}
			}
		};

		/// <summary>
		/// Active-sweepstakes error reply carrying err code 11 and no data key.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_ACTIVE_SWEEPSTAKES_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Available-entries reply with an empty entries list, as opposed to a missing key or an
		/// error.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_AVAILABLE_ENTRIES_NO_DATA_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "entries", new List<object> ()
						{
						}
					}
				}
			}
		};

		/// <summary>
		/// Available-entries error reply with err code 11.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_AVAILABLE_ENTRIES_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Promotion-info reply with an empty promotional_info list.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_PROMOTION_INFO_NONE_AVAILABLE_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ "data", new Dictionary<string, object> ()
				{
					{ "promotional_info", new List<object> () {} }
				}
			}
		};

		/// <summary>
		/// Promotion-info error reply with err code 11.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_PROMOTION_INFO_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Pending-results reply with both results and unprocessed present and empty, unlike the
		/// uncalculated table, where only results is empty.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_PENDING_RESULTS_NO_DATA_HASHTABLE = new Dictionary<string, object>() {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "results", new List<object> {} },
					{ "unprocessed", new List<object> {} }
				}
			}
		};

		/// <summary>
		/// Pending-results error reply with err code 11 and no data.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_PENDING_RESULTS_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// User-history reply with an empty sweepstakes list and an empty yearly_winnings
		/// dictionary, so year, amount and amount_type are all absent.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_USER_HISTORY_NO_DATA_HASHTABLE = new Dictionary<string, object>() {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "sweepstakes", new List<object> {} },
					{ "yearly_winnings", new Dictionary<string, object> {}
					}
				}
			}
		};

		/// <summary>
		/// User-history error reply with err code 11.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_USER_HISTORY_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// User-info reply with ticket totals for two sweepstakes: GUID1 holds 10 tickets and
		/// auto_enter_progress toward GUID2 with 25 of 50 tickets earned, halfway; GUID2 holds 50
		/// tickets and has no progress key. The 50 needed matches num_tickets in the
		/// active-sweepstakes auto_enter rule.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_USER_INFO_HASHTABLE= new Dictionary<string, object>(){
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "user_info", new List<object> {
							new Dictionary<string, object> {
								{ "sweepstakes_guid", "GUID1" },
								{ "total_tickets", 10 },
								{ "auto_enter_progress", new List<object> { 
										new Dictionary<string, object> {
											{ "sweepstakes_guid", "GUID2" },
											{ "earned_tickets", 25 },
											{ "total_tickets_needed", 50 }
										}
									}
								}
							},
							new Dictionary<string, object> {
								{ "sweepstakes_guid", "GUID2" },
								{ "total_tickets", 50 }
							}
						}
					}
				}
			}
		};

		/// <summary>
		/// User-info reply with an empty user_info list.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_USER_INFO_NO_DATA_HASHTABLE = new Dictionary<string, object>() {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "user_info", new List<object> {}
					}
				}
			}
		};

		/// <summary>
		/// User-info error reply with err code 11.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_GET_USER_INFO_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 11 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Tax-info request reply returning the bare literal 5 as claim_state.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_REQUEST_TAX_INFO_SUCCESS_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "claim_state", 5 }
				}
			}
		};

		/// <summary>
		/// Tax-info request reply returning CLAIM_STATE_TAX_INFO_AND_PAYMENT_INFO_REQUIRED without
		/// the (int) cast used in the other tables, so the boxed value has the constant's own
		/// declared type.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_REQUEST_TAX_INFO_UNEXPECTED_CLAIM_STATE_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "claim_state", SweepstakesConstants.CLAIM_STATE_TAX_INFO_AND_PAYMENT_INFO_REQUIRED }
				}
			}
		};
		
		/// <summary>
		/// Tax-info request error reply with err code 12.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_REQUEST_TAX_INFO_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 12 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Personal-info submit reply with both hashed fields filled and claim_state given as the
		/// literal 7.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_SUBMIT_PERSONAL_INFO_SUCCESS_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "hashed_email_address", "email_hash_1" },
					{ "hashed_full_name", "full_name_hash_1" },
					{ "claim_state", 7 }
				}
			}
		};

		/// <summary>
		/// Submit reply whose hashed_email_address is string.Empty while the name hash is filled,
		/// and whose claim_state is 5 instead of the 7 in the success table.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_SUBMIT_PERSONAL_INFO_MISSING_EMAIL_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "hashed_email_address", string.Empty },
					{ "hashed_full_name", "full_name_hash_1" },
					{ "claim_state", 5 }
				}
			}
		};

		/// <summary>
		/// Submit reply with the reverse pattern: the email hash is filled, hashed_full_name is
		/// string.Empty, and claim_state is 5.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_SUBMIT_PERSONAL_INFO_MISSING_FULL_NAME_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
				{
					{ "hashed_email_address", "email_hash_1" },
					{ "hashed_full_name", string.Empty },
					{ "claim_state", 5 }
				}
			}
		};
		
		/// <summary>
		/// Submit reply whose data dictionary has no keys, so every field is absent rather than
		/// empty.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_SUBMIT_PERSONAL_INFO_NO_DATA_HASHTABLE = new Dictionary<string, object>()
		{
			{ "success", true },
			{ "data", new Dictionary<string, object>()
			}
		};

		/// <summary>
		/// Submit error reply with err code 12.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_SUBMIT_PERSONAL_INFO_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 12 },
					{ "message", "error_message" }					
				}
			}
		};

		/// <summary>
		/// Verify reply where verified_email_address is false and verified_full_name is true, with
		/// both limit flags false.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_NOT_VERIFIED_EMAIL_HASHTABLE = new Dictionary<string, object> {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "verified_email_address", false },
					{ "verified_full_name", true },
					{ "over_w9_limit", false },
					{ "need_w9", false }
				}
			}
		};

		/// <summary>
		/// Verify reply where the name fails and the email passes, the mirror image of the previous
		/// table.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_NOT_VERIFIED_FULL_NAME_HASHTABLE = new Dictionary<string, object> {
				{ "success", true },
				{ "data", new Dictionary<string, object> {
						{ "verified_email_address", true },
						{ "verified_full_name", false },
						{ "over_w9_limit", false },
						{ "need_w9", false }
					}
				}
			};

		/// <summary>
		/// Verify reply with both identity checks true and both limit flags false.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_VERIFIED_UNDER_LIMIT_HASHTABLE = new Dictionary<string, object> {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "verified_email_address", true },
					{ "verified_full_name", true },
					{ "over_w9_limit", false },
					{ "need_w9", false }
				}
			}
		};

		/// <summary>
		/// Verify reply with both checks true, over_w9_limit true and need_w9 false.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_VERIFIED_OVER_LIMIT_HAS_TAX_INFO_HASHTABLE = new Dictionary<string, object> {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "verified_email_address", true },
					{ "verified_full_name", true },
					{ "over_w9_limit", true },
					{ "need_w9", false }
				}
			}
		};

		/// <summary>
		/// Verify reply with all four flags true, the only table here where need_w9 is true.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_VERIFIED_OVER_LIMIT_NEEDS_TAX_INFO_HASHTABLE = new Dictionary<string, object> {
			{ "success", true },
			{ "data", new Dictionary<string, object> {
					{ "verified_email_address", true },
					{ "verified_full_name", true },
					{ "over_w9_limit", true },
					{ "need_w9", true }
				}
			}
		};

		/// <summary>
		/// Verify reply with an empty data dictionary, so none of the four flags is present.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_NO_DATA_HASHTABLE = new Dictionary<string, object> {
			{ "success", true },
			{ "data", new Dictionary<string, object> {}
			}
		};

		/// <summary>
		/// Verify error reply with err code 12, the last of the shared static error tables.
		/// </summary>
		public readonly static Dictionary<string, object> TEST_VERIFY_PERSONAL_INFO_INVALID_DATA_HASHTABLE = new Dictionary<string, object>() 
		{
			{ "success", true },
			{ 
				"err", new Dictionary<string, object>() 
				{
					{ "code", 12 },
					{ "message", "error_message" }					
				}
			}
		};

		#endregion
	}
}
