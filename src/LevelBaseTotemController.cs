/*
 * Shows either the active or the inactive totem visual, never both, according to the totem data's
 * isActive flag.
 */
using UnityEngine;

public class LevelBaseTotemController : MonoBehaviour
{
    [SerializeField] private GameObject inactiveTotem;
    [SerializeField] private GameObject activeTotem;

    public void Show(TotemData totemData)
    {
        inactiveTotem.SetActive(!totemData.isActive);
        activeTotem.SetActive(totemData.isActive);
    }
}
