/*
 * A path through a list of points, joined by straight segments and measured along its length.
 * Points are added in order; the one added with isLast set closes the path, so that distances
 * past either end wrap around (the callers repeat the first point as the last one to make a
 * loop). GetPoint and TotalLength work in the points' own units, as the traffic does. The path
 * also keeps a running position for animations, counted in thousandths of the whole length:
 * Update advances it and starts over at the end, UpdateUntilEnd advances it and stops at the end,
 * Restart goes back to the start, ForceEnd jumps to the end and GetActualPoint gives the point
 * there. For example, Update(500) moves the running position half-way along the path.
 */
using UnityEngine;

using System.Collections.Generic;

namespace ZENVOVIK
{
	public class GenericSplineFunction
	{
		/// <summary>
		/// The running position at the end of the path.
		/// </summary>
		public const float FULL_PATH = 1000.0f;

		/// Points in order.
		private List<Vector3> pointList = new List<Vector3>();

		/// Length of the path from the first point to each point.
		private List<float> distanceList = new List<float>();

		/// Length of the whole path.
		private float totalLength = 0;

		/// Set by the last point: distances wrap instead of stopping at the ends.
		private bool closed = false;

		/// Running position, from 0 (first point) to FULL_PATH (last point).
		private float actualPosition = 0;

		/// <summary>
		/// Adds a point at the end of the path; isLast marks the final point and closes the path.
		/// </summary>
		public void AddPoint(Vector3 p, bool isLast = false)
		{
			if (pointList.Count > 0)
			{
				totalLength += Vector3.Distance(pointList[pointList.Count - 1], p);
			}

			pointList.Add(p);
			distanceList.Add(totalLength);

			if (isLast)
			{
				closed = true;
			}
		}

		/// <summary>
		/// Length of the whole path, in the points' units.
		/// </summary>
		public float TotalLength
		{
			get
			{
				return totalLength;
			}
		}

		/// <summary>
		/// The point at this distance along the path from the first point. On a closed path
		/// distances beyond either end wrap around; otherwise they stop at the end points.
		/// </summary>
		public Vector3 GetPoint(float distance)
		{
			if (closed && totalLength > 0)
			{
				distance = distance % totalLength;
				if (distance < 0)
				{
					distance += totalLength;
				}
			}

			return GetPointOnPath(distance);
		}

		/// <summary>
		/// The point at the running position.
		/// </summary>
		public Vector3 GetActualPoint()
		{
			return GetPointOnPath((actualPosition / FULL_PATH) * totalLength);
		}

		/// <summary>
		/// The point at this distance from the first point, stopping at the end points.
		/// </summary>
		private Vector3 GetPointOnPath(float distance)
		{
			if (pointList.Count == 0)
			{
				return Vector3.zero;
			}

			if (distance >= totalLength)
			{
				return pointList[pointList.Count - 1];
			}

			if (distance <= 0)
			{
				return pointList[0];
			}

			// Last point whose distance is not past the asked one.
			int low = 0;
			int high = distanceList.Count - 1;
			while (low < high)
			{
				int middle = (low + high + 1) / 2;
				if (distanceList[middle] <= distance)
				{
					low = middle;
				}
				else
				{
					high = middle - 1;
				}
			}

			if (low >= pointList.Count - 1)
			{
				return pointList[pointList.Count - 1];
			}

			float segmentLength = distanceList[low + 1] - distanceList[low];
			if (segmentLength <= 0)
			{
				return pointList[low];
			}

			return Vector3.Lerp(pointList[low], pointList[low + 1], (distance - distanceList[low]) / segmentLength);
		}

		/// <summary>
		/// Advances the running position by delta thousandths of the path, starting over from
		/// the beginning when it passes the end.
		/// </summary>
		public void Update(float delta)
		{
			actualPosition = (actualPosition + delta) % FULL_PATH;
			if (actualPosition < 0)
			{
				actualPosition += FULL_PATH;
			}
		}

		/// <summary>
		/// Advances the running position by delta thousandths of the path, stopping at the end.
		/// </summary>
		public void UpdateUntilEnd(float delta)
		{
			actualPosition = Mathf.Clamp(actualPosition + delta, 0, FULL_PATH);
		}

		/// <summary>
		/// Back to the first point.
		/// </summary>
		public void Restart()
		{
			actualPosition = 0;
		}

		/// <summary>
		/// Straight to the last point.
		/// </summary>
		public void ForceEnd()
		{
			actualPosition = FULL_PATH;
		}
	}
}
