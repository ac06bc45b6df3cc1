/*
 * Session states numbered 0 (IsNotReady) to 8 (Unknown), covering readiness, connection and
 * sign-in.
 */
namespace Zalroto.Common.Interop
{
    public enum SessionStatus
    {
        IsNotReady,
        ReadyToConnect,
        ReadyToConnectOffline,
        ConnectedToApp,
        Disconnected,
        Failed,
        IsNotSignedIn,
        Suspend,
        Unknown
    }
}
