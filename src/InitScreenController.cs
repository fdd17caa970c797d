/*
 * Declares no members and uses only what BaseMonoBehaviour provides.
 */
using UnityEngine;

public class InitScreenController : BaseMonoBehaviour
{
}
