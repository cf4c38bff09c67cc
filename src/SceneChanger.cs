/*
 * Loads scenes either at once or after a delay of interval seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
	public float interval = 0f;

	private Coroutine coroutine = null;
	
	public void ChangeScene(string sceneName)
	{
		// Once a delayed change has started, later calls on this component are ignored.
		if (null != coroutine)
		{
			return;
		}

		coroutine = StartCoroutine(_ChangeScene(sceneName, interval));
	}

	public void ImmidiateChangeScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}

	private IEnumerator _ChangeScene(string sceneName, float interval)
	{
		yield return new WaitForSeconds(interval);

		SceneManager.LoadScene(sceneName);
	}
}
