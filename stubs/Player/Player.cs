// Stand-in for the Unity player's part, the app's start: it loads the scene (the objects, the panels,
// the menu buttons and apiURL that Unity's inspector would set), calls GameControl.Start as Unity
// does, then takes typed commands in place of taps.
// dotnet run --project stubs/Player -- http://127.0.0.1:PORT/
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    // replaces the last scene; returns its GameControl
    public static GameControl LoadScene(string apiURL)
    {
        SceneManager.LoadScene("main");
        GameControl gameControl = GameObject.Find("/scripts/gameControl").AddComponent<GameControl>();
        gameControl.apiURL = apiURL;
        gameControl.panels = new MainPanel[]
        {
            Panel<PanelIndex>("panelIndex", "index"),
            Panel<PanelLogin>("panelLogin", "login"),
            Panel<PanelRegister>("panelRegister", "register"),
            Panel<PanelRecover>("panelRecover", "recover"),
            Panel<PanelAccount>("panelAccount", "account"),
            Panel<PanelModify>("panelModify", "modify"),
            Panel<PanelPrivacy>("panelPrivacy", "privacy"),
            Panel<PanelPronostici>("panelPronostici", "pronostici"),
            Panel<PanelArchivio>("panelArchivio", "archivio"),
            Panel<PanelMinono>("panelMinono", "minono"),
        };
        gameControl.buttons = new[] { "index", "pronostici", "archivio", "account", "minono" }.Select(target =>
        {
            GameObject menuButton = GameObject.Find("/mainCamera/canvas/menu/" + target);
            menuButton.AddComponent<Button>();
            MenuButton button = menuButton.AddComponent<MenuButton>();
            button.target = target;
            return button;
        }).ToArray();
        typeof(GameControl).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gameControl, BindingFlags.DoNotWrapExceptions, null, null, null);
        return gameControl;
    }

    // a panel starts hidden; GameControl shows the selected one
    private static T Panel<T>(string objectName, string name) where T : MainPanel
    {
        GameObject panelObject = GameObject.Find("/mainCamera/canvas/" + objectName);
        panelObject.SetActive(false);
        T panel = panelObject.AddComponent<T>();
        panel.name = name;
        return panel;
    }

    public static void Main(string[] args)
    {
        GameControl gameControl = LoadScene(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            string[] words = line.Split(' ', 3);
            try
            {
                switch (words[0])
                {
                    case "type":
                        GameObject.Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                        break;
                    case "check":
                        GameObject.Find(words[1]).GetComponent<Toggle>().isOn = words[2] == "on";
                        break;
                    case "click":
                        Click(words[1], words[2].Split(' ', 2));
                        break;
                    case "show":
                        Show(GameObject.Find("/mainCamera/canvas/menu").transform, "/mainCamera/canvas/menu");
                        MainPanel panel = gameControl.panels.First(p => p.name == gameControl.selectedPanel);
                        Show(panel.transform, "/mainCamera/canvas/" + panel.gameObject.name);
                        break;
                    default:
                        Console.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    // calls the public method, as a Button's OnClick does, on the script at the path that has it
    private static void Click(string path, string[] methodAndArgument)
    {
        string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        Transform current = parts.Length > 0 && (parts[0] == "scripts" || parts[0] == "mainCamera") ? GameObject.Find("/" + parts[0]).transform : null;
        foreach (string part in parts.Skip(1))
            current = current == null ? null : current.Cast<Transform>().FirstOrDefault(child => child.name == part);
        if (current == null)
        {
            Console.WriteLine("unknown path: " + path);
            return;
        }
        object[] arguments = methodAndArgument.Skip(1).ToArray();
        foreach (MonoBehaviour script in current.gameObject.GetComponents<MonoBehaviour>())
        {
            // This finds only a public instance method whose parameters are all strings, as many
            // as the words given (none or one). Unity's OnClick can also pass a bool, int, float
            // or Object set in the inspector.
            MethodInfo method = script.GetType().GetMethod(methodAndArgument[0], BindingFlags.Public | BindingFlags.Instance, arguments.Select(a => typeof(string)).ToArray());
            if (method != null)
            {
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                return;
            }
        }
        Console.WriteLine("unknown method: " + methodAndArgument[0] + " at " + path);
    }

    // prints each active object below, with what it shows
    private static void Show(Transform transform, string path)
    {
        if (!transform.gameObject.activeSelf)
            return;
        string line = path;
        foreach (Component component in transform.gameObject.GetComponents<Component>())
        {
            if (component is Text)
                line += " text=\"" + ((Text)component).text.Replace("\n", "\\n") + "\"";
            if (component is InputField)
                line += " input=\"" + ((InputField)component).text + "\"";
            if (component is Toggle)
                line += " toggle=" + (((Toggle)component).isOn ? "on" : "off");
            if (component is Image)
                line += " sprite=" + (((Image)component).sprite == null ? "none" : ((Image)component).sprite.name);
            if (component is Button)
                line += " interactable=" + ((Button)component).interactable.ToString().ToLower();
        }
        Console.WriteLine(line);
        foreach (Transform child in transform)
            Show(child, path + "/" + child.name);
    }
}
