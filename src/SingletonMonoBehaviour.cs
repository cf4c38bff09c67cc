using UnityEngine;

/// <summary>
/// シングルトンのMonoBehaviour。インスタンスはシーン上から探して保持する
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	private static T instance;

	/// <summary>
	/// The kept instance; when none is kept yet, the first one found in the loaded scenes.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}

	/// <summary>
	/// True while the kept instance is alive. Does not search.
	/// </summary>
	public static bool ExistsInstance => instance != null;

	/// <summary>
	/// Keeps this as the instance when none is kept. Returns true for a second instance, which is
	/// destroyed.
	/// </summary>
	protected bool CheckInstance()
	{
		if (instance == null)
		{
			instance = (T)this;
			return false;
		}
		if (instance == this)
		{
			return false;
		}

		Destroy(this);
		return true;
	}

	protected void Awake()
	{
		CheckInstance();
	}

	public virtual void OnDestroy()
	{
		// 自分が保持されていたら手放す
		if (instance == this)
		{
			instance = null;
		}
	}
}
