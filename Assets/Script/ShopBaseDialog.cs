/// <summary>
/// Base of the shop dialogs: Init builds the content from dialogData when the dialog starts.
/// StartLoading/StopLoading show the wait for the store config, SetCloseButtonCanClick frees the
/// close button once a purchase is through.
/// </summary>
public class ShopBaseDialog : Dialog
{
    protected override void Start()
    {
        base.Start();
        Init();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void StartLoading()
    {
    }

    public virtual void StopLoading()
    {
    }

    public void SetCloseButtonCanClick()
    {
        canClose = true;
    }
}
