// Stand-in for the Google Play services Java bindings that src's Stats interfaces name
// (compile-only).
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }

    public abstract class PendingResult<R> where R : Result { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public global::Com.Google.Android.Gms.Common.Api.Status getStatus() { return null; }

        public PlayerStats getPlayerStats() { return null; }
    }
}
