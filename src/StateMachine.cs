using System;
using UnityEngine;

/// <summary>
/// Basic StateMachine that provide methods to handle states during the execution
/// </summary>
public class StateMachine : MonoBehaviour
{
    /// <summary>
    /// The current state
    /// </summary>
    protected State currentState;
    /// <summary>
    /// The previous state
    /// </summary>
    private string previousState;

    /// <summary>
    /// Gets the current state.
    /// </summary>
    public virtual State CurrentState
    {
        get
        {
            return currentState;
        }
    }

    /// <summary>
    /// The generic method Update of MonoBehaviour including a execution of the Play method on the current state
    /// </summary>
    protected void Update()
    {
        // Uses Unity's overloaded bool, so a destroyed state is skipped as well as a null one.
        if (currentState)
        {
            currentState.Play();
        }
    }

    /// <summary>
    /// The generic method LateUpdate of MonoBehaviour including a execution of the LatePlay method on the current state
    /// </summary>
    protected void LateUpdate()
    {
        if (currentState)
        {
            currentState.LatePlay();
        }
    }

    /// <summary>
    /// Gets the state instance.
    /// </summary>
    /// <typeparam name="T">State type</typeparam>
    /// <returns>State</returns>
    public virtual State GetState<T>() where T : State
    {
        // Each state type has at most one component, added on first request and reused afterwards.
        T state = GetComponent<T>();
        if (state == null)
        {
            state = gameObject.AddComponent<T>();
        }

        return state;
    }

    /// <summary>
    /// Gets the state instance
    /// </summary>
    /// <param name="stateName">State name</param>
    /// <returns>State</returns>
    public virtual State GetState(string stateName)
    {
        // stateName must be a type name that Type.GetType can resolve; otherwise AddComponent gets
        // a null type.
        var state = GetComponent(stateName) as State;
        if (state == null)
        {
            state = gameObject.AddComponent(Type.GetType(stateName)) as State;
        }

        return state;
    }

    /// <summary>
    /// Change to another state
    /// </summary>
    /// <typeparam name="T">State type</typeparam>
    public virtual void ChangeState<T>() where T : State
    {
        // Exit runs before the next state is fetched, so listeners of both states are never active
        // together.
        if (currentState != null)
        {
            currentState.Exit();
            // Only the type name is kept, so going back reuses the same component through
            // GetState(string).
            previousState = currentState.GetType().ToString();
        }

        currentState = GetState<T>();

        if (currentState != null)
        {
            currentState.Enter();
        }
    }

    /// <summary>
    /// Changes to the previous state.<br/>
    /// Note this change could lead to anomalies, this is only a shortcut sometimes to go back to the previous state using extra listeners on the previous state.
    /// </summary>
    public virtual void ToPreviousState()
    {
        if (string.IsNullOrEmpty(previousState))
        {
            return;
        }

        if (currentState != null)
        {
            currentState.Exit();
        }

        string nextState = previousState;

        // Swaps current and previous, so calling this twice in a row returns to the state it
        // started from.
        previousState = currentState.GetType().ToString();
        currentState = GetState(nextState);

        if (currentState != null)
        {
            currentState.Enter();
        }
    }
}
