/*
 * Token kinds starting at 1: TokenPrimary is 1, TokenImpersonation 2.
 */
namespace Zalroto.Common.Interop
{
    public enum TokenType
    {
        TokenPrimary = 1,
        TokenImpersonation
    }
}
