using UnityEngine;

/// <summary>
/// State from the generic StateMachine.<br/>
/// All states of this StateMachine will inherit this class.
/// </summary>
public abstract class State : MonoBehaviour
{
    protected State()
    {
    }

    /// <summary>
    /// Destroying a state while it is current never runs Exit, so listeners are released here as
    /// well.
    /// </summary>
    private void OnDestroy()
    {
        RemoveListeners();
    }

    /// <summary>
    /// Called when enters on the state.
    /// Needs to call base.Enter() when overriding this method from derived classes if it's needed.
    /// </summary>
    public virtual void Enter()
    {
        AddListeners();
    }

    /// <summary>
    /// Called when exit the state.
    /// Needs to call base.Exit() when overriding this method from derived classes if it's needed.
    /// </summary>
    public virtual void Exit()
    {
        RemoveListeners();
    }

    /// <summary>
    /// MonoBehaviour Update call.
    /// Needs to call base.Play() when overriding this method from derived classes if it's needed.
    /// </summary>
    public virtual void Play()
    {
    }

    /// <summary>
    /// Called after all Update functions have been called.
    /// Needs to call base.LatePlay() when overriding this method from derived classes if it's needed.
    /// </summary>
    public virtual void LatePlay()
    {
    }

    /// <summary>
    /// Called to add the listeners of the state.
    /// </summary>
    protected virtual void AddListeners()
    {
    }

    /// <summary>
    /// Called to remove the listeners of the state.
    /// </summary>
    protected virtual void RemoveListeners()
    {
    }
}
