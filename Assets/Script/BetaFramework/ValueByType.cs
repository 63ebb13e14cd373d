namespace BetaFramework
{
    /// <summary>
    /// An amount of one kind of reward, e.g. 100 of LocalPreference.coin.
    /// </summary>
    public class ValueByType<T>
    {
        public string type;
        public T value;

        public ValueByType(string type, T value)
        {
            this.type = type;
            this.value = value;
        }
    }
}
