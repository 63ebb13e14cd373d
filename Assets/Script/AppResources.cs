/// <summary>
/// 检测资源
/// </summary>
public class AppResources
{

    public static void Check()
    {

        // Hands the word bank update check to the UpdateWordBankManager that AppSDK.Init registers
        // on AppFacade.
        AppFacade.Instance.GetUpdateWordBankManager().CheckWordBankNeedUpdate();
    }


}
