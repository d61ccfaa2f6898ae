// Replacement for the part of the BestHTTP plug-in that src/BestHTTP/Authentication/Credentials.cs uses.
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown
    }
}
