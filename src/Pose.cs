/*
 * Serializable position and rotation pair, with rotation kept as Euler angles.
 */
using UnityEngine;

[System.Serializable]
public class Pose
{
	public Vector3 position;
	public Vector3 rotation;

	public Pose()
	{
	}

	public Pose(Vector3 position, Vector3 rotation)
	{
		this.position = position;
		this.rotation = rotation;
	}

	/// <summary>
	/// Copies the world-space position and the rotation's Euler angles in degrees.
	/// </summary>
	public Pose(Transform transform) :
		this(transform.position, transform.rotation.eulerAngles)
	{
	}
}
