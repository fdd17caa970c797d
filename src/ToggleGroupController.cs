using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of toggle buttons of which one is on; a toggle's index is the value it stands for.
/// </summary>
public class ToggleGroupController : BaseMonoBehaviour
{
    [SerializeField] private List<ToggleButtonController> toggleButtonControllers;

    /// <summary>
    /// A click turns its toggle on and the others off, then reports the toggle's index.
    /// </summary>
    public void Init(Action<int> onClick)
    {
        for (int i = 0; i < toggleButtonControllers.Count; i++)
        {
            int index = i;

            toggleButtonControllers[index].Init();
            toggleButtonControllers[index].Init(() =>
            {
                Show(index);
                onClick(index);
            });
        }
    }

    public void Show(int index)
    {
        for (int i = 0; i < toggleButtonControllers.Count; i++)
        {
            toggleButtonControllers[i].Show(i == index);
        }
    }
}
