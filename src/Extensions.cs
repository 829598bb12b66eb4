using UnityEngine;

public static class Extensions
{
	public static T GetComponentByInterface<T>(this GameObject gameObject) where T : class
	{
		return gameObject.GetComponent<T>();
	}

	public static T GetComponentByInterface<T>(this Component component) where T : class
	{
		return component.GetComponent<T>();
	}

	/// <summary>
	/// The first T on this transform or, failing that, on the nearest parent that has one.
	/// </summary>
	public static T GetComponentInAncestors<T>(this Transform transform) where T : class
	{
		for (var current = transform; current != null; current = current.parent)
		{
			var found = current.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static Vector2 xz(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.z);
	}

	public static Vector3 x0z(this Vector2 vector, float height = 0)
	{
		return new Vector3(vector.x, height, vector.y);
	}
}
