using UnityEngine;

/// <summary>
/// Base of the controllers: Show and Hide activate and deactivate the object.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
