// Stands in for Unity IAP's extension points (UnityEngine.Purchasing.Extension): the module, store configuration and store extension markers.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IStoreExtension { }
}
