using UnityEngine;

/// <summary>
/// HUD button to the community page; its container is hidden on the level-won screen.
/// </summary>
public class Discuss_Button : Singleton<Discuss_Button>
{
	public GameObject ButtonContainerObj;
}
