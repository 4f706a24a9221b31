// Stand-in for the Google Play types src/ names: Status and PlatformConfiguration (names only; nothing calls into them).
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}
