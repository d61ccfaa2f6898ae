// Sign-in stand-in for Prime31's Facebook plug-in (namespace P31FB), with only what the game calls: it never
// signs in, so there is never an access token.
namespace P31FB
{
    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();

        public string accessToken { get { return string.Empty; } }
    }
}
