using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The camp's first-dragon animation; calls back when it has played.
/// </summary>
public class Component_FirstDragonAnimation : MonoBehaviour
{
	private const float k_durationSeconds = 3.0f;

	public void Show(Action onFinished)
	{
		gameObject.SetActive(true);
		Debug.Log("[UI] FirstDragonAnimation: playing");
		StartCoroutine(Play(onFinished));
	}

	private IEnumerator Play(Action onFinished)
	{
		yield return new WaitForSeconds(k_durationSeconds);
		if (onFinished != null)
		{
			onFinished();
		}
		gameObject.SetActive(false);
	}
}
