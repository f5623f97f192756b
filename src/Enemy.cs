/// <summary>An enemy of a level (a zomblin); no level of this port spawns one, so a scene change leaves none behind.</summary>
public static class Enemy
{
    public static void Enemy_SceneChangeCleanup()
    {
    }
}
