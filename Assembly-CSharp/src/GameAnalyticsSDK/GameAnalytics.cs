/*
 * Platform choices (None, iOS, Android), plus a sign-up set without None.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatform {
        None,
        iOS,
        Android
    }
    public enum GAPlatformSignUp
    {
        iOS,
        Android
    }
}
