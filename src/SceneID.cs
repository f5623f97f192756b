/// <summary>The scenes by name; SCENE_SWITCH while a scene change runs and in the start scene.</summary>
public enum SceneID
{
    SCENE_SWITCH,
    Scene_Start,
    Scene_WorldMap,
    Scene_Level,
    Scene_Camp,
}
