/// <summary>
/// 領取禮包 Response
/// </summary>
class CodeClaimGiftResponse
{
    public int code;
    public string message;
    public CodeClaimGiftResponseData data;
}
