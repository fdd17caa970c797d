/*
 * Finds a random navigable point on a circle of the given radius around a target, optionally only
 * behind it. It tries up to 50 random angles and snaps each to the NavMesh within 5 units. Red
 * debug lines show the side-to-side span for two seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class RandomPointOnNavMeshSystem
{
    const float DEBUG_DURATION = 2f;
    const int SAMPLE_POSITION_TRIES = 50;
    const float MAX_DISTANCE_NAVMESH_SAMPLE_POSITION = 5f;

    #region Public methods

    public static bool RandomPoint(Transform target, float range, bool onlyBack, out Vector3 result)
    {
        Vector3 maxRight = target.position + target.right * range;
        Vector3 maxLeft = target.position - target.right * range;

        Debug.DrawRay(maxRight, Vector3.right, Color.red, DEBUG_DURATION);
        Debug.DrawRay(maxLeft, Vector3.left, Color.red, DEBUG_DURATION);
        Debug.DrawLine(maxRight, maxLeft, Color.red, DEBUG_DURATION);

        for (int i = 0; i < SAMPLE_POSITION_TRIES; i++)
        {
            // Points lie on the circle's edge, not inside it, at the target's height. The vector's
            // x maps to world x and its y to world z.
            Vector2 randomPoint = GetPointOnUnitCircleCircumference() * range;
            Vector3 randomPointOnNavMeshPlane = new Vector3(target.position.x + randomPoint.x, target.position.y, target.position.z + randomPoint.y);

            maxRight = target.position + target.right * range;
            maxLeft = target.position - target.right * range;

            // Rejected points still use up tries. With the target at the origin facing +z, the
            // test reduces to -2·range·z > 0, which means z < 0, so the point is behind the
            // target.
            if(onlyBack && !IsBack(maxRight, maxLeft, randomPointOnNavMeshPlane)) continue;
            
            NavMeshHit hit;
			// Succeeds only if the mesh lies within 5 units of the point, and yields the nearest
			// mesh position.
			if(NavMesh.SamplePosition(randomPointOnNavMeshPlane, out hit, MAX_DISTANCE_NAVMESH_SAMPLE_POSITION, NavMesh.AllAreas))
			{
				result = hit.position;
				return true;
			}
		}

        // After 50 misses, the result is zero and the method returns false.
        result = Vector3.zero;
		return false;
	}

    #endregion

    #region Private methods

    static bool IsBack(Vector3 maxRight, Vector3 maxLeft, Vector3 randomPoint)
    {
        //randomPoint on the positive side of the line from maxRight to maxLeft
        return (maxLeft.x - maxRight.x) * (randomPoint.z - maxRight.z) - (maxLeft.z - maxRight.z) * (randomPoint.x - maxRight.x) > 0;
    }

    static Vector2 GetPointOnUnitCircleCircumference()
    {
        float randomAngle = Random.Range(0f, Mathf.PI * 2);
        return new Vector2(Mathf.Sin(randomAngle), Mathf.Cos(randomAngle));
    }

    #endregion
}
