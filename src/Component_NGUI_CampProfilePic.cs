/*
 * Shows one profile picture, either as an NGUI texture or, when no UITexture is assigned, as a
 * Unity sprite. Init first tries to load the picture key as a Resources asset. If nothing loads,
 * it sets a flag, and Update starts a web download on the first frame the object is active, since
 * a coroutine cannot be started on an inactive object. A click lights the highlight and passes the
 * picture key to the owner's callback.
 */
using System.Collections;
using UnityEngine;

public class Component_NGUI_CampProfilePic : MonoBehaviour
{
	public SpriteRenderer SpriteRenderer;
	public UITexture ProfilePicture;
	public GameObject Highlight;
	public GameObject FbFrame;
	
	private System.Action<string> _onProfilePicClicked;
	private string _pictureUrl;
	
	private bool _waitingToLoadPicture;

	public void Init(string pictureUrl, System.Action<string> OnProfilePicClicked = null)
	{
		if (string.IsNullOrEmpty(pictureUrl))
		{
			// An empty key falls back to a bundled default picture, so the Resources load below
			// still has a name to try.
			pictureUrl = "Profile_picture_9";
		}

		_onProfilePicClicked = OnProfilePicClicked;
		_pictureUrl = pictureUrl;
		
		Texture texture = (Texture)Resources.Load(pictureUrl);
		if (texture != null)
		{
			if (ProfilePicture != null)
			{
				ProfilePicture.mainTexture = texture;
			}
			else
			{
				// Pixels per unit is width / 0.5, so a 128-pixel-wide texture gets 256 and the
				// sprite is half a world unit wide, centred by the 0.5 pivot.
				SpriteRenderer.sprite = Sprite.Create(texture as Texture2D, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f), texture.width / (float)0.5f);
			}
		}
		else
		{
			// A null load means the key is not a bundled asset; it is then treated as a URL and
			// fetched from Update.
			_waitingToLoadPicture = true;
		}
		
		if (FbFrame != null)
		{
			// The frame shows only for pictures that are downloaded, not for bundled ones.
			FbFrame.SetActive(texture == null);	
		}
	}

	private void Update()
	{
		if (_waitingToLoadPicture && gameObject.activeSelf)
		{
			// The flag is cleared before the coroutine starts, so the download is started once per
			// Init.
			_waitingToLoadPicture = false;
			StartCoroutine(LoadProfileTexture(_pictureUrl));
		}
	}

	private IEnumerator LoadProfileTexture(string pictureUrl)
	{
		using (WWW www = new WWW(pictureUrl))
		{
			yield return www;
			if (ProfilePicture != null)
			{
				ProfilePicture.mainTexture = www.texture;
			}
			else
			{
				Texture2D texture = www.texture;
				// Uses the same half-unit-wide sizing as the bundled case.
				SpriteRenderer.sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f), texture.width / (float)0.5f);
			}
		}
	}
	
	public void SetIsActive(bool isActive)
	{
		Highlight.SetActive(isActive);
	}

	public void OnPictureClicked()
	{
		if (_onProfilePicClicked != null)
		{
			SetIsActive(true);
			_onProfilePicClicked(_pictureUrl);	
		}
	}
}
