/// <summary>
/// The Unity scenes, by their scene names (Game parses the active scene's name into this).
/// SCENE_SWITCH is the value while a scene change is under way, and the value at start-up, when
/// the loading scene (Scene_Start) is showing.
/// </summary>
public enum SceneID
{
    SCENE_SWITCH,
    Scene_Start,
    Scene_WorldMap,
    Scene_Level,
    Scene_Camp,
}
