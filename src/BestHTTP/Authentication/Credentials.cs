namespace BestHTTP.Authentication
{
    /// <summary>
    /// Credentials for an authentication request.
    /// </summary>
    public sealed class Credentials
    {
        /// <summary>
        /// Sets the type to Unknown for callers that don't choose one.
        /// </summary>
        public Credentials(string userName, string password): this(AuthenticationTypes.Unknown, userName, password)
        {
        }
        
        /// <summary>
        /// Values are stored as given, with no null or empty checks. The private setters make them
        /// read-only after construction.
        /// </summary>
        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }

        /// <summary>
        /// Authentication type.
        /// </summary>
        public AuthenticationTypes Type { get; private set; }

        /// <summary>
        /// UserName for the authentication request.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Password for the authentication request.
        /// </summary>
        public string Password { get; private set; }
    }
}
