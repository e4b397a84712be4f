namespace DORVIREN.MINDASuite.Core.Android
{
    /// <summary>The kind of token MINDA Pasture asks the account for.</summary>
    public class AuthTokenType
    {
        /// <summary>
        /// The name is fixed, so every instance returns the same value.
        /// </summary>
        public string Name { get { return "MINDA Pasture"; } }
    }
}
