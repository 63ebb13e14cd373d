/*
 * A finite state machine whose states are keyed by their runtime type name, one instance per
 * concrete class. Registering a state hands it a back-reference to the machine. StartState sets
 * the first state and calls only its enter hook. ChangeState calls the current state's exit hook
 * and then the new state's enter hook, so StartState has to come first. Updata passes each tick to
 * the current state.
 */
using System.Collections.Generic;
using UnityEngine;
using TalvoZa;

/// <summary>
/// State 状态机基础类
/// </summary>
public abstract class FSMState
{
    /// <summary>
    /// Assigned by AddState when registration succeeds.
    /// </summary>
    public FSMSystem fsm;

    public virtual void DoBeforeEnter()
    {

    }
    public virtual void DoBeforeExit()
    {

    }
    public virtual void Updata() { }   //更新
}

/// <summary>
/// 状态机系统类
/// </summary>
public class FSMSystem
{

    public MonoBehaviour behaviour;
    private Dictionary<string, FSMState> stateDict = new Dictionary<string, FSMState>();
    public object parentObj;
    private FSMState currentState;

    public FSMSystem(MonoBehaviour _selfObject)
    {
        behaviour = _selfObject;
    }

    public void SetObject(object obj)
    {
        parentObj = obj;
    }

    public FSMState CurrentState
    {
        get { return currentState; }
    }

    public void AddState(FSMState state)
    {
        if (state == null)
        {
            Log.Error("State is Null");
            return;
        }

        // A second instance of an already registered type is logged and ignored, and its fsm field
        // is left unassigned.
        if (!stateDict.ContainsKey(state.GetType().ToString()))
        {
            state.fsm = this;
            stateDict.Add(state.GetType().ToString(), state);
        }
        else
        {
            Log.Error("State is Existence");
        }
    }


    public void ChangeState<T>()
    {
        string str = typeof(T).ToString();
        // An unregistered type is ignored silently. Changing to the current type runs exit and
        // then enter on the same instance.
        if (stateDict.ContainsKey(str))
        {
            currentState.DoBeforeExit();
            currentState = stateDict[str];
            currentState.DoBeforeEnter();
        }
    }

    public void StartState<T>()
    {
        string str = typeof(T).ToString();
        if (stateDict.ContainsKey(str))
        {
            // Any state that was current before is replaced without its exit hook being called.
            currentState = stateDict[str];
            stateDict[str].DoBeforeEnter();
        }
    }

    public void Updata()
    {
        // Does nothing until StartState has set a state.
        if (CurrentState != null)
        {
            CurrentState.Updata();
        }
    }
}
