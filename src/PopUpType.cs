/// <summary>
/// Info shows text only; Thumb also shows the item's thumbnail.
/// </summary>
public enum PopUpType { Info, Thumb }
