using System;
using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// Short cutscene mode: letterbox bars, the camera swoops to a point, and optionally the
	/// player can't drag the view until it ends.
	/// </summary>
	public class GGCinematicController : MonoBehaviour
	{
		public GameObject letterbox;

		private bool m_playing = false;
		private bool m_lockedInput = false;

		public bool TryStartCinematic(Vector3 focusPoint, Action onStarted, bool lockInput)
		{
			if (m_playing)
			{
				return false;
			}
			m_playing = true;
			m_lockedInput = lockInput;
			letterbox.SetActive(true);
			if (lockInput)
			{
				InputManager.allowDrag = false;
			}
			CameraManager.Instance.SwoopTo(focusPoint.x, focusPoint.y);
			Debug.Log("[Cinematic] Start at (" + focusPoint.x + ", " + focusPoint.y + ")");
			if (onStarted != null)
			{
				onStarted();
			}
			return true;
		}

		public void EndCinematic()
		{
			if (!m_playing)
			{
				return;
			}
			m_playing = false;
			letterbox.SetActive(false);
			if (m_lockedInput)
			{
				InputManager.allowDrag = true;
			}
			Debug.Log("[Cinematic] End");
		}
	}
}
