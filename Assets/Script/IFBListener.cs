using UnityEngine;

/// <summary>
/// FB数据监听接口
/// </summary>
public interface IFBListener
{
    /// <summary>
    /// One callback for a successful friend-list fetch and one for a failed fetch.
    /// </summary>
    void OnFBFriendGetSuccess();

    void OnFBFriendGetFailer();
}
