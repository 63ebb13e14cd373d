using Assets.Script.Common;

namespace BetaFramework
{
    /// <summary>
    /// A reward pack; Redeem credits what it holds to the player.
    /// </summary>
    public class UnlockPack
    {
        public ValueByType<int>[] values;

        public UnlockPack(string name, ValueByType<int>[] values)
        {
            this.values = values;
        }

        public void Redeem()
        {
            foreach (ValueByType<int> item in values)
            {
                if (item.type == LocalPreference.coin)
                {
                    AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(item.value);
                }
            }
        }
    }
}
