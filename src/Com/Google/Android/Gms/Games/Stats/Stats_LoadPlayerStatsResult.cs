/*
 * Result of loading player stats, which exposes the PlayerStats through getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{

		PlayerStats getPlayerStats();
	}
}
