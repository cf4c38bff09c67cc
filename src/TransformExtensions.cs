using System;
using UnityEngine;

/// <summary>
/// Transformの拡張
/// </summary>
public static class TransformExtensions
{
	public static void SetPositionY(this Transform transform, float y)
	{
		transform.position = transform.position.SetY(y);
	}

	public static void AddPositionX(this Transform transform, float x)
	{
		transform.position = transform.position.AddX(x);
	}

	public static void AddPositionY(this Transform transform, float y)
	{
		transform.position = transform.position.AddY(y);
	}

	public static void AddPositionZ(this Transform transform, float z)
	{
		transform.position += new Vector3(0f, 0f, z);
	}

	public static void SetLocalPositionY(this Transform transform, float y)
	{
		transform.localPosition = transform.localPosition.SetY(y);
	}

	public static void AddLocalPositionX(this Transform transform, float x)
	{
		transform.localPosition = transform.localPosition.AddX(x);
	}

	/// <summary>
	/// Sets the same scale on all three axes.
	/// </summary>
	public static void SetLocalScale(this Transform transform, float scale)
	{
		transform.localScale = new Vector3(scale, scale, scale);
	}

	public static void SetLocalScaleY(this Transform transform, float y)
	{
		transform.localScale = transform.localScale.SetY(y);
	}

	public static void SetLocalEulerAnglesZ(this Transform transform, float z)
	{
		Vector3 angles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(angles.x, angles.y, z);
	}

	/// <summary>
	/// Parents without keeping the world pose, so the local position, rotation and scale stay.
	/// </summary>
	public static void SetParentKeepState(this Transform transform, Transform parent)
	{
		transform.SetParent(parent, false);
	}

	/// <summary>
	/// Calls the action with the object's own component of type T, if it has one.
	/// </summary>
	public static void FindComponent<T>(this Transform transform, Action<T> action) where T : Component
	{
		T component = transform.GetComponent<T>();
		if (component != null)
		{
			action(component);
		}
	}

	/// <summary>
	/// Calls the action with the component of type T of each direct child that has one.
	/// </summary>
	public static void FindChildComponent<T>(this Transform transform, Action<T> action) where T : Component
	{
		foreach (Transform child in transform)
		{
			child.FindComponent(action);
		}
	}

	/// <summary>
	/// Calls the action with every component of type T below the object, inactive ones too, but
	/// not the object's own. The components are listed first, so the action may destroy objects.
	/// </summary>
	public static void FindAllChildComponent<T>(this Transform transform, Action<T> action) where T : Component
	{
		foreach (T component in transform.GetComponentsInChildren<T>(true))
		{
			if (component.transform != transform)
			{
				action(component);
			}
		}
	}

	/// <summary>
	/// Same as FindAllChildComponent.
	/// </summary>
	public static void FindChildrensComponent<T>(this Transform transform, Action<T> action) where T : Component
	{
		transform.FindAllChildComponent(action);
	}
}
