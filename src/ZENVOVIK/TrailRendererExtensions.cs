/*
 * Clears a TrailRenderer's trail by setting its lifetime to zero for one frame, through a
 * coroutine on the given behaviour, then restoring it.
 */
using System.Collections;
using UnityEngine;

namespace ZENVOVIK
{
	public static class TrailRendererExtensions
	{
		public static void ClearTrail(
			this TrailRenderer trail, MonoBehaviour instance)
		{
			instance.StartCoroutine(ClearTrailRoutine(
				trail));
		}

		private static IEnumerator ClearTrailRoutine(
			TrailRenderer trail)
		{
			var trailTime = trail.time;
			trail.time = 0f;
			yield return 0;
			trail.time = trailTime;
		}
	}
}
