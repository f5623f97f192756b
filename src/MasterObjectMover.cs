/// <summary>Moves objects between board cells; no object moves that way in this port, so a scene change leaves nothing to drop.</summary>
public class MasterObjectMover : Singleton<MasterObjectMover>
{
    public void SceneChangeCleanup()
    {
    }
}
