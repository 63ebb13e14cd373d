using UnityEngine;

/// <summary>
/// Generic creation side of a pool. Each implementer decides how T is built.
/// </summary>
public interface IObjectFactory<T>
{
    /// <summary>
    /// 生成对象
    /// </summary>
    /// <returns></returns>
    T Create();
    
}
