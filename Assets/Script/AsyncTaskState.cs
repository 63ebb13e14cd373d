/// <summary>
/// Task stages, from none through start and waiting to done or fail.
/// </summary>
public enum AsyncTaskState
{
    none, start, waiting, done, fail
}
