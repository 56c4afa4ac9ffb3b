/*
 * Java-style result interface whose status is read with getStatus.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{

		Status getStatus();
	}
}
