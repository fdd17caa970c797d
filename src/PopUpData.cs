using System;
using UnityEngine;

/// <summary>
/// What a popup shows, and what runs when its button closes it.
/// </summary>
public class PopUpData
{
    public PopUpType type;
    public string title;
    public string message;
    public string buttonText;
    public Sprite thumb;
    public Action onClose;

    public PopUpData(PopUpType type, string title, string message, string buttonText, Sprite thumb = null, Action onClose = null)
    {
        this.type = type;
        this.title = title;
        this.message = message;
        this.buttonText = buttonText;
        this.thumb = thumb;
        this.onClose = onClose;
    }
}
