// The start: plays Unity's role for the game. It registers the scenes, loads the first one (Game and the
// loading screen) before the script's first command that is not a call or set (those before it fill the
// stand-ins), runs the frame loop and feeds the commands of a script (a file named on the command line, or
// standard input for -; with neither it runs ten seconds), then ends the run through OnApplicationQuit.
//
// Commands, one a line (a line starting with # is a comment):
//   frames N | seconds S            run the frame loop
//   key Escape                      a key released in the next frame
//   click NAME                      a mouse click on the object named NAME, through the main camera
//   drag FROM TO                    a press on FROM, a move to TO and the release there; each an object's NAME or a board cell X,Y
//   call TYPE METHOD [ARGS...]      a method of the live TYPE object, or a static one (game or stand-in);
//                                   a FIELD instead of METHOD shows its value; TYPE:NAME is the object named NAME (shown or hidden)
//   set TYPE FIELD VALUE            a field or property of the live TYPE object, or a static one
//   pause | resume | quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader script = args.Length == 0 ? new StringReader("seconds 10") : args[0] == "-" ? Console.In : new StreamReader(args[0]);
        string line;
        while ((line = script.ReadLine()) != null)
        {
            if (!Run(line))
            {
                return 0;
            }
        }
        Run("quit");
        return 0;
    }

    const BindingFlags k_anyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    static bool s_booted;

    public static void Boot()
    {
        s_booted = true;
        Scenes.Register();
        SceneManager.LoadScene("Scene_Start");
        EngineHost.Frame();
    }

    // Runs one command; false once the run has quit.
    public static bool Run(string line)
    {
        // A JSON argument ({...} or [...]) runs to the end of the line.
        string text = line.TrimStart().StartsWith("#") ? string.Empty : line;
        int json = text.IndexOfAny(new[] { '{', '[' });
        string[] words = (json < 0 ? text : text.Substring(0, json)).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (json >= 0)
        {
            words = words.Append(text.Substring(json).Trim()).ToArray();
        }
        if (words.Length == 0)
        {
            return true;
        }
        Debug.Log("> " + string.Join(" ", words));
        if (!s_booted && words[0] != "call" && words[0] != "set")
        {
            Boot();
        }
        switch (words[0])
        {
            case "frames": EngineHost.RunFrames(int.Parse(words[1])); break;
            case "seconds": EngineHost.RunSeconds(float.Parse(words[1])); break;
            case "key": Input.SimulateKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); EngineHost.Frame(); break;
            case "click": Click(words[1]); break;
            case "drag": Drag(words[1], words[2]); break;
            case "call": Debug.Log("= " + Show(Call(words[1], words[2], words.Skip(3).ToArray()))); break;
            case "set": Set(words[1], words[2], words[3]); break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            case "quit": EngineHost.Quit(); return false;
            default: Debug.LogError("Unknown command: " + line); break;
        }
        return true;
    }

    public static void Click(string name)
    {
        Vector3 screen = ScreenPoint(name);
        Input.SimulateMouseButtonDown(0, screen);
        EngineHost.Frame();
        Input.SimulateMouseButtonUp(0, screen);
        EngineHost.Frame();
    }

    public static void Drag(string from, string to)
    {
        Input.SimulateMouseButtonDown(0, ScreenPoint(from));
        EngineHost.Frame();
        Input.SimulateMouseMove(ScreenPoint(to));
        EngineHost.Frame();
        Input.SimulateMouseButtonUp(0, ScreenPoint(to));
        EngineHost.Frame();
    }

    // Where the main camera shows the object named NAME, or the board cell X,Y, on the screen.
    static Vector3 ScreenPoint(string place)
    {
        string[] cell = place.Split(',');
        Vector3 world = cell.Length == 2 ? new Vector3(float.Parse(cell[0]), float.Parse(cell[1]), 0f)
            : UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(go => go.name == place).transform.position;
        Camera camera = Camera.main;
        float unitsPerPixel = camera.orthographicSize * 2f / Screen.height;
        return new Vector3((world.x - camera.transform.position.x) / unitsPerPixel + Screen.width / 2f,
                           (world.y - camera.transform.position.y) / unitsPerPixel + Screen.height / 2f, 0f);
    }

    public static object Call(string typeName, string methodName, params string[] args)
    {
        Type type = FindType(typeName);
        MethodInfo method = type.GetMethods(k_anyMember)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        if (method == null)
        {
            FieldInfo field = type.GetField(methodName, k_anyMember);
            return field.GetValue(field.IsStatic ? null : Live(type, typeName));
        }
        object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        return method.Invoke(method.IsStatic ? null : Live(type, typeName), values);
    }

    public static void Set(string typeName, string memberName, string value)
    {
        Type type = FindType(typeName);
        FieldInfo field = type.GetField(memberName, k_anyMember);
        if (field != null)
        {
            field.SetValue(field.IsStatic ? null : Live(type, typeName), Convert(value, field.FieldType));
            return;
        }
        PropertyInfo property = type.GetProperty(memberName, k_anyMember);
        property.SetValue(property.GetMethod.IsStatic ? null : Live(type, typeName), Convert(value, property.PropertyType));
    }

    // Data (collections, save data) shows as JSON; an object, whether it is shown.
    static object Show(object value)
    {
        Type type = value == null ? typeof(string) : value.GetType();
        if (value is GameObject go) return go + (go.activeSelf ? " shown" : " hidden");
        return Attribute.IsDefined(type, typeof(SerializableAttribute)) && !type.IsPrimitive && !type.IsEnum && type != typeof(string) ? Newtonsoft.Json.JsonConvert.SerializeObject(value) : value;
    }

    static object Live(Type type, string typeName)
    {
        string name = typeName.Contains(':') ? typeName.Split(':')[1] : null;
        // Game and a plain class's GetInstance() (e.g. Context) are their live objects.
        MethodInfo instance = type == typeof(Game) ? null : type.GetMethod("GetInstance", BindingFlags.Public | BindingFlags.Static);
        return type == typeof(Game) ? Game.Instance : instance != null ? instance.Invoke(null, null) : (object)UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault(o => name == null || o.name == name)
            ?? (name == null ? null : UnityEngine.Object.FindObjectsOfType<Transform>().SelectMany(Children).FirstOrDefault(t => t.name == name)?.GetComponent(type));
    }

    // A hidden object (e.g. a closed dialog) is reached by name through its live parent.
    static IEnumerable<Transform> Children(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => !c.gameObject.activeSelf);
    }

    // The app store stand-in is not among them: only a test's own call may pay it.
    static Type FindType(string name)
    {
        return new[] { typeof(Game).Assembly, typeof(EngineHost).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name.Split(':')[0] && t != typeof(AppStore));
    }

    static object Convert(string value, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        if (type.IsArray)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject(value, type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // An object argument names a live object, or else a prefab.
            return UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault(o => o.name == value) ?? PrefabDB.GetPrefab(value);
        }
        bool flag;
        if (type == typeof(object) && bool.TryParse(value, out flag))
        {
            return flag;
        }
        return type == typeof(string) ? value : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
