using System;
using System.Collections.Generic;

/// <summary>
/// Pool that makes objects with a factory method and keeps recycled ones for reuse.
/// </summary>
public class SimpleObjectPool<T> : IPool<T>
{
    private readonly Stack<T> m_cacheStack = new Stack<T>();
    private readonly Func<T> m_factoryMethod;
    private readonly Action<T> m_resetMethod;

    /// <summary>
    /// initCount objects are made at once; resetMethod (may be null) runs on each recycled
    /// object.
    /// </summary>
    public SimpleObjectPool(Func<T> factoryMethod, Action<T> resetMethod = null, int initCount = 0)
    {
        m_factoryMethod = factoryMethod;
        m_resetMethod = resetMethod;
        for (int i = 0; i < initCount; i++)
        {
            m_cacheStack.Push(m_factoryMethod());
        }
    }

    public T Allocate()
    {
        return m_cacheStack.Count > 0 ? m_cacheStack.Pop() : m_factoryMethod();
    }

    public bool Recycle(T obj)
    {
        if (m_resetMethod != null)
        {
            m_resetMethod(obj);
        }
        m_cacheStack.Push(obj);
        return true;
    }

    /// <summary>
    /// The objects waiting in the pool.
    /// </summary>
    public Stack<T> GetCacheStack()
    {
        return m_cacheStack;
    }
}
