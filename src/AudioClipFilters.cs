/*
 * Maps string keys to predicates over a Hashtable of state values, so a caller can fetch a filter
 * by name and apply it to its own data. GetFilter fills the shared static dictionary through
 * Populate on first use, then returns the predicate stored under the key, or null. Each predicate
 * reads one or two named entries from the Hashtable and treats a missing entry as 0 or false. A
 * present entry is cast to int or bool, so callers must store values of exactly that type, since a
 * boxed value of another type makes the cast throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public static class AudioClipFilters
{
	/// <summary>
	/// Shared by every caller for the life of the program and only written by Populate; lookups are
	/// by exact, case-sensitive string match.
	/// </summary>
	private static Dictionary<string, System.Func<Hashtable, bool>> funcs = new Dictionary<string, System.Func<Hashtable, bool>> ();
	
	/// <summary>
	/// Returns null for an unknown key rather than throwing, so callers must check the result
	/// before invoking it; a null key makes ContainsKey throw ArgumentNullException.
	/// </summary>
	public static System.Func<Hashtable, bool> GetFilter (string key)
	{
		// Lazy fill: an empty dictionary is taken to mean Populate has not run, and one call adds
		// every entry at once.
		if (funcs.Count == 0) {
			Populate ();
		}
		if (funcs.ContainsKey (key)) {
			return funcs [key];
		}
		return null;
	}
	
	/// <summary>
	/// Registers all predicates in one pass; each block adds its key only if absent, so when a key
	/// appears more than once, the first lambda added for it is the one kept.
	/// </summary>
	private static void Populate ()
	{
		// Makes a second call a no-op, so the dictionary is never rebuilt or extended once filled.
		if (funcs.Count > 0) {
			return;
		}
		// The ContainsKey check before Add is what keeps a repeated key from throwing
		// ArgumentException later in this method.
		if (!funcs.ContainsKey ("achievementIndex==0")) {
			funcs.Add ("achievementIndex==0", (Hashtable d) => {
				// A missing "achievementIndex" counts as 0, so "achievementIndex==0" passes on an
				// empty Hashtable; with the entry set to boxed 3, only "achievementIndex==3"
				// passes.
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 0;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==1")) {
			funcs.Add ("achievementIndex==1", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 1;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==2")) {
			funcs.Add ("achievementIndex==2", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 2;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==3")) {
			funcs.Add ("achievementIndex==3", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 3;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==4")) {
			funcs.Add ("achievementIndex==4", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 4;
			});
		}
		// Flag predicates share one shape: the Hashtable entry with the same name as the key is
		// cast to bool, and an absent entry yields false.
		if (!funcs.ContainsKey ("skye")) {
			funcs.Add ("skye", (Hashtable d) => {
				return d.ContainsKey ("skye") ? (bool)d ["skye"] : false;
			});
		}
		if (!funcs.ContainsKey ("marshall")) {
			funcs.Add ("marshall", (Hashtable d) => {
				return d.ContainsKey ("marshall") ? (bool)d ["marshall"] : false;
			});
		}
		if (!funcs.ContainsKey ("zuma")) {
			funcs.Add ("zuma", (Hashtable d) => {
				return d.ContainsKey ("zuma") ? (bool)d ["zuma"] : false;
			});
		}
		if (!funcs.ContainsKey ("rocky")) {
			funcs.Add ("rocky", (Hashtable d) => {
				return d.ContainsKey ("rocky") ? (bool)d ["rocky"] : false;
			});
		}
		if (!funcs.ContainsKey ("chase")) {
			funcs.Add ("chase", (Hashtable d) => {
				return d.ContainsKey ("chase") ? (bool)d ["chase"] : false;
			});
		}
		if (!funcs.ContainsKey ("rubble")) {
			funcs.Add ("rubble", (Hashtable d) => {
				return d.ContainsKey ("rubble") ? (bool)d ["rubble"] : false;
			});
		}
		// These keys were all added above, so each of these blocks is skipped and leaves the
		// earlier predicate in place.
		if (!funcs.ContainsKey ("rubble")) {
			funcs.Add ("rubble", (Hashtable d) => {
				return d.ContainsKey ("rubble") ? (bool)d ["rubble"] : false;
			});
		}
		if (!funcs.ContainsKey ("rocky")) {
			funcs.Add ("rocky", (Hashtable d) => {
				return d.ContainsKey ("rocky") ? (bool)d ["rocky"] : false;
			});
		}
		if (!funcs.ContainsKey ("chase")) {
			funcs.Add ("chase", (Hashtable d) => {
				return d.ContainsKey ("chase") ? (bool)d ["chase"] : false;
			});
		}
		if (!funcs.ContainsKey ("zuma")) {
			funcs.Add ("zuma", (Hashtable d) => {
				return d.ContainsKey ("zuma") ? (bool)d ["zuma"] : false;
			});
		}
		if (!funcs.ContainsKey ("skye")) {
			funcs.Add ("skye", (Hashtable d) => {
				return d.ContainsKey ("skye") ? (bool)d ["skye"] : false;
			});
		}
		if (!funcs.ContainsKey ("marshall")) {
			funcs.Add ("marshall", (Hashtable d) => {
				return d.ContainsKey ("marshall") ? (bool)d ["marshall"] : false;
			});
		}
		if (!funcs.ContainsKey ("chase")) {
			funcs.Add ("chase", (Hashtable d) => {
				return d.ContainsKey ("chase") ? (bool)d ["chase"] : false;
			});
		}
		if (!funcs.ContainsKey ("loop")) {
			funcs.Add ("loop", (Hashtable d) => {
				return d.ContainsKey ("loop") ? (bool)d ["loop"] : false;
			});
		}
		if (!funcs.ContainsKey ("barrelroll")) {
			funcs.Add ("barrelroll", (Hashtable d) => {
				return d.ContainsKey ("barrelroll") ? (bool)d ["barrelroll"] : false;
			});
		}
		if (!funcs.ContainsKey ("spin")) {
			funcs.Add ("spin", (Hashtable d) => {
				return d.ContainsKey ("spin") ? (bool)d ["spin"] : false;
			});
		}
		if (!funcs.ContainsKey ("forwardroll")) {
			funcs.Add ("forwardroll", (Hashtable d) => {
				return d.ContainsKey ("forwardroll") ? (bool)d ["forwardroll"] : false;
			});
		}
		if (!funcs.ContainsKey ("boost")) {
			funcs.Add ("boost", (Hashtable d) => {
				return d.ContainsKey ("boost") ? (bool)d ["boost"] : false;
			});
		}
		if (!funcs.ContainsKey ("marshall")) {
			funcs.Add ("marshall", (Hashtable d) => {
				return d.ContainsKey ("marshall") ? (bool)d ["marshall"] : false;
			});
		}
		if (!funcs.ContainsKey ("rocky")) {
			funcs.Add ("rocky", (Hashtable d) => {
				return d.ContainsKey ("rocky") ? (bool)d ["rocky"] : false;
			});
		}
		if (!funcs.ContainsKey ("rubble")) {
			funcs.Add ("rubble", (Hashtable d) => {
				return d.ContainsKey ("rubble") ? (bool)d ["rubble"] : false;
			});
		}
		if (!funcs.ContainsKey ("skye")) {
			funcs.Add ("skye", (Hashtable d) => {
				return d.ContainsKey ("skye") ? (bool)d ["skye"] : false;
			});
		}
		if (!funcs.ContainsKey ("zuma")) {
			funcs.Add ("zuma", (Hashtable d) => {
				return d.ContainsKey ("zuma") ? (bool)d ["zuma"] : false;
			});
		}
		// The achievement keys from the top of this method are already present, so these five
		// blocks add nothing.
		if (!funcs.ContainsKey ("achievementIndex==0")) {
			funcs.Add ("achievementIndex==0", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 0;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==1")) {
			funcs.Add ("achievementIndex==1", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 1;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==2")) {
			funcs.Add ("achievementIndex==2", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 2;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==3")) {
			funcs.Add ("achievementIndex==3", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 3;
			});
		}
		if (!funcs.ContainsKey ("achievementIndex==4")) {
			funcs.Add ("achievementIndex==4", (Hashtable d) => {
				return (d.ContainsKey ("achievementIndex") ? (int)d ["achievementIndex"] : 0) == 4;
			});
		}
		if (!funcs.ContainsKey ("skye")) {
			funcs.Add ("skye", (Hashtable d) => {
				return d.ContainsKey ("skye") ? (bool)d ["skye"] : false;
			});
		}
		if (!funcs.ContainsKey ("marshall")) {
			funcs.Add ("marshall", (Hashtable d) => {
				return d.ContainsKey ("marshall") ? (bool)d ["marshall"] : false;
			});
		}
		if (!funcs.ContainsKey ("zuma")) {
			funcs.Add ("zuma", (Hashtable d) => {
				return d.ContainsKey ("zuma") ? (bool)d ["zuma"] : false;
			});
		}
		if (!funcs.ContainsKey ("rocky")) {
			funcs.Add ("rocky", (Hashtable d) => {
				return d.ContainsKey ("rocky") ? (bool)d ["rocky"] : false;
			});
		}
		if (!funcs.ContainsKey ("chase")) {
			funcs.Add ("chase", (Hashtable d) => {
				return d.ContainsKey ("chase") ? (bool)d ["chase"] : false;
			});
		}
		if (!funcs.ContainsKey ("rubble")) {
			funcs.Add ("rubble", (Hashtable d) => {
				return d.ContainsKey ("rubble") ? (bool)d ["rubble"] : false;
			});
		}
		// Keys are case-sensitive, so "Loop" is a separate entry from "loop" and reads the
		// capitalised Hashtable entry, not the lower-case one.
		if (!funcs.ContainsKey ("Loop")) {
			funcs.Add ("Loop", (Hashtable d) => {
				return d.ContainsKey ("Loop") ? (bool)d ["Loop"] : false;
			});
		}
		if (!funcs.ContainsKey ("BarrelRoll")) {
			funcs.Add ("BarrelRoll", (Hashtable d) => {
				return d.ContainsKey ("BarrelRoll") ? (bool)d ["BarrelRoll"] : false;
			});
		}
		if (!funcs.ContainsKey ("Spin")) {
			funcs.Add ("Spin", (Hashtable d) => {
				return d.ContainsKey ("Spin") ? (bool)d ["Spin"] : false;
			});
		}
		if (!funcs.ContainsKey ("ForwardRoll")) {
			funcs.Add ("ForwardRoll", (Hashtable d) => {
				return d.ContainsKey ("ForwardRoll") ? (bool)d ["ForwardRoll"] : false;
			});
		}
		if (!funcs.ContainsKey ("Boost")) {
			funcs.Add ("Boost", (Hashtable d) => {
				return d.ContainsKey ("Boost") ? (bool)d ["Boost"] : false;
			});
		}
		// Each of these four keys is registered only once here, with the same missing-means-false
		// rule.
		if (!funcs.ContainsKey ("unlockNextLevel")) {
			funcs.Add ("unlockNextLevel", (Hashtable d) => {
				return d.ContainsKey ("unlockNextLevel") ? (bool)d ["unlockNextLevel"] : false;
			});
		}
		if (!funcs.ContainsKey ("desert")) {
			funcs.Add ("desert", (Hashtable d) => {
				return d.ContainsKey ("desert") ? (bool)d ["desert"] : false;
			});
		}
		if (!funcs.ContainsKey ("snowy")) {
			funcs.Add ("snowy", (Hashtable d) => {
				return d.ContainsKey ("snowy") ? (bool)d ["snowy"] : false;
			});
		}
		if (!funcs.ContainsKey ("volcano")) {
			funcs.Add ("volcano", (Hashtable d) => {
				return d.ContainsKey ("volcano") ? (bool)d ["volcano"] : false;
			});
		}
		
		// Passes only when "FirstTime" is present and true.
		if (!funcs.ContainsKey ("FirstTime")) {
			funcs.Add ("FirstTime", (Hashtable d) => {
				return d.ContainsKey ("FirstTime") ? (bool)d ["FirstTime"] : false;
			});
		}
		
		// Negation is applied after the default, so an absent "FirstTime" makes this filter pass;
		// it is exactly the complement of the "FirstTime" filter for any Hashtable whose entry, if
		// present, is a bool.
		if (!funcs.ContainsKey ("!FirstTime")) {
			funcs.Add ("!FirstTime", (Hashtable d) => {
				return !(d.ContainsKey ("FirstTime") ? (bool)d ["FirstTime"] : false);
			});
		}
		
		// Passes only when "hasProfiles" is true and "profileSelected" is false or absent; for
		// example, {hasProfiles: true} passes, while {hasProfiles: true, profileSelected: true}
		// and an empty Hashtable fail.
		if (!funcs.ContainsKey ("hasProfiles&&!profileSelected")) {
			funcs.Add ("hasProfiles&&!profileSelected", (Hashtable d) => {
				// The && short-circuits, so when "hasProfiles" is false or missing, the
				// "profileSelected" entry is never read or cast.
				return (d.ContainsKey ("hasProfiles") ? (bool)d ["hasProfiles"] : false) &&
					!(d.ContainsKey ("profileSelected") ? (bool)d ["profileSelected"] : false);
			});
		}
		if (!funcs.ContainsKey ("profileSelected")) {
			funcs.Add ("profileSelected", (Hashtable d) => {
				return d.ContainsKey ("profileSelected") ? (bool)d ["profileSelected"] : false;
			});
		}
		// Complement of "profileSelected": true on an empty Hashtable.
		if (!funcs.ContainsKey ("!profileSelected")) {
			funcs.Add ("!profileSelected", (Hashtable d) => {
				return !(d.ContainsKey ("profileSelected") ? (bool)d ["profileSelected"] : false);
			});
		}
		if (!funcs.ContainsKey ("allFull")) {
			funcs.Add ("allFull", (Hashtable d) => {
				return d.ContainsKey ("allFull") ? (bool)d ["allFull"] : false;
			});
		}
		// Complement of "allFull", so one of the pair always passes for a given Hashtable whose
		// entry, if present, is a bool.
		if (!funcs.ContainsKey ("!allFull")) {
			funcs.Add ("!allFull", (Hashtable d) => {
				return !(d.ContainsKey ("allFull") ? (bool)d ["allFull"] : false);
			});
		}
	}
}
