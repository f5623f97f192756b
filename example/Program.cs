// The start: plays Unity's role for the game. It registers the scenes, loads the first one (Game and the
// loading screen), runs the frame loop and feeds the commands of a script (a file named on the command line, or
// standard input for -; with neither it runs ten seconds), then ends the run through OnApplicationQuit.
//
// Commands, one a line (a line starting with # is a comment):
//   frames N | seconds S            run the frame loop
//   key Escape                      a key released in the next frame
//   click NAME                      a mouse click on the object named NAME, through the main camera
//   call TYPE METHOD [ARGS...]      a method of the live TYPE object, or a static one (game or stand-in)
//   set TYPE FIELD VALUE            a field or property of the live TYPE object, or a static one
//   pause | resume | quit
using System;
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
        Boot();
        string line;
        while ((line = script.ReadLine()) != null)
        {
            if (!Run(line))
            {
                return 0;
            }
        }
        EngineHost.Quit();
        return 0;
    }

    public static void Boot()
    {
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
        switch (words[0])
        {
            case "frames": EngineHost.RunFrames(int.Parse(words[1])); break;
            case "seconds": EngineHost.RunSeconds(float.Parse(words[1])); break;
            case "key": Input.SimulateKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); EngineHost.Frame(); break;
            case "click": Click(words[1]); break;
            case "call": Debug.Log("= " + Call(words[1], words[2], words.Skip(3).ToArray())); break;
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
        GameObject target = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(go => go.name == name);
        Camera camera = Camera.main;
        Vector3 world = target.transform.position;
        float unitsPerPixel = camera.orthographicSize * 2f / Screen.height;
        Vector3 screen = new Vector3((world.x - camera.transform.position.x) / unitsPerPixel + Screen.width / 2f,
                                     (world.y - camera.transform.position.y) / unitsPerPixel + Screen.height / 2f, 0f);
        Input.SimulateMouseButtonDown(0, screen);
        EngineHost.Frame();
    }

    public static object Call(string typeName, string methodName, params string[] args)
    {
        Type type = FindType(typeName);
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .First(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        return method.Invoke(method.IsStatic ? null : Live(type), values);
    }

    public static void Set(string typeName, string memberName, string value)
    {
        Type type = FindType(typeName);
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        FieldInfo field = type.GetField(memberName, flags);
        if (field != null)
        {
            field.SetValue(field.IsStatic ? null : Live(type), Convert(value, field.FieldType));
            return;
        }
        PropertyInfo property = type.GetProperty(memberName, flags);
        property.SetValue(property.GetMethod.IsStatic ? null : Live(type), Convert(value, property.PropertyType));
    }

    static object Live(Type type)
    {
        return type == typeof(Game) ? Game.Instance : (object)UnityEngine.Object.FindObjectOfType(type);
    }

    static Type FindType(string name)
    {
        return new[] { typeof(Game).Assembly, typeof(EngineHost).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    static object Convert(string value, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        return type == typeof(string) ? value : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
