using System.Collections.Generic;

/// <summary>
/// Turns a level's country, an ISO 3166-1 numeric code, into its two-letter code (the flag
/// sprites are named after it). Europe and North America are known.
/// </summary>
public static class CountryCodeConverter
{
	static readonly Dictionary<int, string> alpha2 = new Dictionary<int, string>
	{
		{ 8, "AL" }, { 20, "AD" }, { 40, "AT" }, { 56, "BE" }, { 70, "BA" }, { 100, "BG" },
		{ 112, "BY" }, { 191, "HR" }, { 196, "CY" }, { 203, "CZ" }, { 208, "DK" }, { 233, "EE" },
		{ 246, "FI" }, { 250, "FR" }, { 276, "DE" }, { 300, "GR" }, { 348, "HU" }, { 352, "IS" },
		{ 372, "IE" }, { 380, "IT" }, { 428, "LV" }, { 438, "LI" }, { 440, "LT" }, { 442, "LU" },
		{ 470, "MT" }, { 492, "MC" }, { 498, "MD" }, { 499, "ME" }, { 528, "NL" }, { 578, "NO" },
		{ 616, "PL" }, { 620, "PT" }, { 642, "RO" }, { 643, "RU" }, { 674, "SM" }, { 688, "RS" },
		{ 703, "SK" }, { 705, "SI" }, { 724, "ES" }, { 752, "SE" }, { 756, "CH" }, { 804, "UA" },
		{ 807, "MK" }, { 826, "GB" },
		{ 44, "BS" }, { 84, "BZ" }, { 124, "CA" }, { 188, "CR" }, { 192, "CU" }, { 214, "DO" },
		{ 222, "SV" }, { 304, "GL" }, { 320, "GT" }, { 332, "HT" }, { 340, "HN" }, { 388, "JM" },
		{ 484, "MX" }, { 558, "NI" }, { 591, "PA" }, { 630, "PR" }, { 840, "US" }
	};

	/// <summary>The level's two-letter country code; an unknown country gives its number.</summary>
	public static string Get(DBItem levelItem)
	{
		int country = levelItem.GetItemType().country;
		string code;
		return alpha2.TryGetValue(country, out code) ? code : country.ToString();
	}
}
