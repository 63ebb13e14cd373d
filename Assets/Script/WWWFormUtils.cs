/*
 * Builds the WWWForm bodies for server requests. Every form carries the app identifier, a fixed
 * "android" platform and a per-feature version number from the constants below. The business form
 * also adds the shop's random group id.
 */
using UnityEngine;

public class WWWFormUtils
{
	//最新版本号需要更改
	public const int MainVersion = 9;
	public const int IapVersion = 9;
	public const int BusinessVersion = 9;
	public const int ActivityVersion = 11;
	public const string URL_GETSERVERTIME = "http://game.online.example/api/wordMania/checkCurTime";

	public static WWWForm GetMainForm()
	{
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("appid", Application.identifier);
		wWWForm.AddField("platform", "android");
		// The int overload of AddField sends the value as text, so the server receives "9" for
		// MainVersion.
		wWWForm.AddField("ver", MainVersion);
		return wWWForm;
	}

	public static WWWForm GetActivityForm()
	{
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("appid", Application.identifier);
		wWWForm.AddField("platform", "android");
		wWWForm.AddField("ver", ActivityVersion);
		return wWWForm;
	}

	public static WWWForm GetBusinessForm()
	{
		WWWForm wWWForm = new WWWForm();
		// Read from ShopData when the form is built and sent as a string, so shop data must
		// already be loaded before this is called.
		int randId = AppFacade.Instance.GetDataManager().ShopData.RandId;
		wWWForm.AddField("appid", Application.identifier);
		wWWForm.AddField("platform", "android");
		wWWForm.AddField("ver", BusinessVersion);
		wWWForm.AddField("groupid", randId.ToString());
		return wWWForm;
	}

	public static WWWForm GetIapForm()
	{
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("appid", Application.identifier);
		wWWForm.AddField("platform", "android");
		wWWForm.AddField("ver", IapVersion);
		return wWWForm;
	}
}
