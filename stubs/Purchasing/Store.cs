// Stands in for Unity Channel's login types (UnityEngine.Store): ILoginListener and UserInfo; nothing logs in through them.
namespace UnityEngine.Store
{
    public interface ILoginListener
    {
        void OnInitialized();
        void OnInitializeFailed(string message);
        void OnLogin(UserInfo userInfo);
        void OnLoginFailed(string message);
    }

    public class UserInfo
    {
    }
}
