namespace Assets.Script.Common
{
    /// <summary>
    /// Names of the things a reward pack can hold.
    /// </summary>
    public static class LocalPreference
    {
        public const string coin = "coin";
    }
}
