/*
 * Keeps a set of arrow objects centred on the vehicle, each pointing flat along the ground toward
 * one target. Targets arrive as a list or as a single object. While the object is active and has
 * targets, Update recomputes the directions every frame and switches off any arrows beyond the
 * target count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DirectionalArrowsController : BaseMonoBehaviour
{
    private GameObject vehicle;
    private Quaternion BASE_RELATIVE_ROTATION = Quaternion.Euler(90f, 0f, 90f);

    public List<GameObject> arrows = new List<GameObject> { };
    public List<GameObject> targets = new List<GameObject> { };

    private void Update()
    {
        if (!gameObject.activeInHierarchy || !targets.Any()) return;

        UpdateArrows();
    }

    public override void Show() 
    {
        if (gameObject.activeInHierarchy == false)
        {
            base.Show();
        }
    }

    public void SetVehicle(GameObject vehicle)
    {
        this.vehicle = vehicle;
    }

    public void Show(List<GameObject> targets)
    {
        // Stores the caller's list itself, so a later Show(GameObject) clears and refills that
        // same list.
        this.targets = targets;

        Show();
    }

    public void Show(GameObject target)
    {
        targets.Clear();
        targets.Add(target);

        Show();
    }

    public override void Hide()
    {
        arrows.ForEach(arrow => arrow.SetActive(false));
    }

    public void UpdateArrows()
    {
        // SetVehicle must run before any targets are shown, because vehicle is read here every
        // frame.
        transform.position = vehicle.transform.position;
        transform.rotation = BASE_RELATIVE_ROTATION;

        for (int i = 0; i < arrows.Count; i++)
        {
            if (i < targets.Count)
            {
                // A null target returns from the whole method, so later arrows keep the state they
                // had on the previous frame.
                if (targets[i] == null) return;

                Vector3 direction = (targets[i].transform.position - vehicle.transform.position).normalized;
                // Zeroing y keeps the arrow in the horizontal plane; FromToRotation uses only the
                // direction, not the length.
                direction.y = 0f;

                // Rotation
                Debug.DrawRay(transform.parent.position, direction, Color.cyan, 0.1f);
                Quaternion rotation = Quaternion.FromToRotation(Vector3.right, direction);
                arrows[i].transform.rotation = rotation;
                arrows[i].SetActive(true);
            }
            else
            {
                // Hide Unused Ones.
                arrows[i].SetActive(false);
            }
        }
    }
}
