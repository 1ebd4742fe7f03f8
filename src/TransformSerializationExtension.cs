/*
 * Snapshots a transform's position, rotation and scale, in local or world space, and writes a
 * snapshot back onto a transform.
 */
using UnityEngine;

public class StoreTransform
{
	public Transform transform;
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localScale;
}


public static class TransformSerializationExtension
{
	public static StoreTransform SaveLocal(this Transform aTransform)
	{
		return new StoreTransform()
		{
			transform = aTransform,
			position = aTransform.localPosition,
			rotation = aTransform.localRotation,
			localScale = aTransform.localScale
		};
	}

	public static StoreTransform SaveWorld(this Transform aTransform)
	{
		return new StoreTransform()
		{
			transform = aTransform,
			position = aTransform.position,
			rotation = aTransform.rotation,
			localScale = aTransform.localScale
		};
	}

	/// <summary>
	/// Values go onto the transform the method is called on; the snapshot's transform field is not
	/// read.
	/// </summary>
	public static void LoadLocal(this Transform aTransform, StoreTransform aData)
	{
		aTransform.localPosition = aData.position;
		aTransform.localRotation = aData.rotation;
		aTransform.localScale = aData.localScale;
	}
	/// <summary>
	/// Scale is always local in both the world snapshot and the restore, because only position and
	/// rotation are handled in world space.
	/// </summary>
	public static void LoadWorld(this Transform aTransform, StoreTransform aData)
	{
		aTransform.position = aData.position;
		aTransform.rotation = aData.rotation;
		aTransform.localScale = aData.localScale;
	}
}
