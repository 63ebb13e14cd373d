/// <summary>
/// Holds three public fields with no behavior: a type string, a bonus code string and an integer
/// number.
/// </summary>
internal class CodeClaimGiftResponseData
{
    public string type;
    public string bonusCode;
    public int number;
}
