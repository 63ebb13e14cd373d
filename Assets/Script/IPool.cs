using UnityEngine;

/// <summary>
/// The bool result reports the outcome of recycling, as defined by each implementer.
/// </summary>
public interface IPool<T>
{
    /// <summary>
    ///  回收对象
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    bool Recycle(T obj);
    
}
