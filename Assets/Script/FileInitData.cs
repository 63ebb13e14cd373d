/// <summary>
/// The FileInit part of the main server config: switches ("true"/"false") and numbers as text.
/// </summary>
public class FileInitData
{
    /// <summary>Report switches.</summary>
    public string UserLogin;
    public string PassLevel;
    public string HinkClick;
    public string PlayerPay;
    /// <summary>Coins of one Facebook gift.</summary>
    public string FaceBookSendCoin;
    /// <summary>Word-group chances, e.g. "40,30,30".</summary>
    public string ENWordABCLibprobability;
    public string ENWordABLibprobability;
}
