/*
 * Contract for results that carry a Status, used as ResultCallback's type constraint.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{

		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
