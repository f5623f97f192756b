/*
 * Shows up to three friend pictures stacked at one spot that spread apart when tapped. Init
 * creates a frame per URL, places them collapsedDistance apart and gives later frames lower draw
 * order, so earlier ones sit on top. Each tap tweens every picture between its stacked position
 * and a wider spread one, with a short sound.
 */
using UnityEngine;

public class Component_NGUI_FriendNode : MonoBehaviour
{
	public GameObject framePrefab;
	public Component_NGUI_CampProfilePic[] profilePics;
	
	public bool enableNGUIInput;
	public float collapsedDistance = 8f;
	public float expandedDistance = 35f;
	
	private int _friendCount;
	private bool _isExpanded;

	public void Init(string[] urls)
	{
		// URLs beyond the third are ignored.
		_friendCount = Mathf.Min(urls.Length, 3);
		profilePics = new Component_NGUI_CampProfilePic[_friendCount];
		for (int i = 0; i < _friendCount; i++)
		{
			profilePics[i] = Object.Instantiate(framePrefab).GetComponent<Component_NGUI_CampProfilePic>();
			profilePics[i].transform.SetParent(transform);
			profilePics[i].transform.localPosition = GetLocalPicturePositionAtIndex(i);
			profilePics[i].transform.localScale = Vector3.one;
			profilePics[i].Init(urls[i]);
			UISprite sprite = profilePics[i].GetComponent<UISprite>();
			if (sprite != null)
			{
				// Frame i draws at -2i and its picture at -2i - 1, so a picture sits behind its
				// own frame but ahead of the next frame; for i = 1 that gives -2 and -3.
				sprite.depth = -i * 2;
				profilePics[i].ProfilePicture.depth = -i * 2 - 1;
			}
			else
			{
				profilePics[i].GetComponent<SpriteRenderer>().sortingOrder = -i * 2;
				profilePics[i].SpriteRenderer.sortingOrder		= -i * 2 - 1;
			}
		}
	}

	public void OnNodeTapped()
	{
		// A single picture has nothing to spread, so the tap is ignored.
		if (_friendCount == 1)
		{
			return;
		}
		if (_isExpanded)
		{
			CollapsePictures();
		}
		else
		{
			ExpandPictures();
		}
		_isExpanded = !_isExpanded;
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_MapToggleGroupExpand);
	}

	private void ExpandPictures()
	{
		for (int i = 0; i < _friendCount; i++)
		{
			// With the defaults, picture 2 moves from x 16 to 16 + 2 × 35 = 86.
			Vector3 targetPosition = GetLocalPicturePositionAtIndex(i) + new Vector3(i * expandedDistance, 0f, 0f);
			LeanTween.moveLocal(profilePics[i].gameObject, targetPosition,  0.3f).setEase(LeanTweenType.easeOutBack);
		}
	}
	
	private void CollapsePictures()
	{
		for (int i = 0; i < _friendCount; i++)
		{
			Vector3 targetPosition = GetLocalPicturePositionAtIndex(i);
			// Returns each picture to its Init position.
			LeanTween.moveLocal(profilePics[i].gameObject, targetPosition,  0.3f).setEase(LeanTweenType.easeOutBack);
		}
	}

	private Vector3 GetLocalPicturePositionAtIndex(int i)
	{
		// Picture i rests at x = collapsedDistance × i, so the defaults give 0, 8 and 16.
		return new Vector3(collapsedDistance * i, 0f, 0f);
	}
}
