// The example's commands: a typed line becomes a click, text, a key, a drag of the mouse, time passing or a listing.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class CommandRunner
{
    const int DragFrames = 30; // half a second of frames
    const string Usage = "Commands: click NAME, type NAME TEXT, key KEY, drag X1 Y1 X2 Y2, wait SECONDS, show";

    public static void Execute(string line)
    {
        string[] words = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        System.Console.Out.WriteLine("> " + string.Join(" ", words));
        Camera camera = Camera.main;
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(words[1]);
                    break;
                case "type":
                    Type(words[1], string.Join(" ", words, 2, words.Length - 2));
                    break;
                case "key":
                    Key(words[1]);
                    break;
                case "drag":
                    Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "wait":
                    EngineHost.Run(Number(words[1]));
                    break;
                case "show":
                    System.Console.Out.Write(Show());
                    break;
                default:
                    System.Console.Out.WriteLine(Usage);
                    break;
            }
        }
        catch (System.IndexOutOfRangeException)
        {
            System.Console.Out.WriteLine(Usage);
        }
        catch (System.FormatException)
        {
            System.Console.Out.WriteLine("Not a number in: " + line.Trim());
        }
        // A scene built at the end of the command's last frame gets its first frame, so its scripts have started.
        if (Camera.main != camera) EngineHost.Step();
    }

    static float Number(string word)
    {
        return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    // The active, interactable button on the object of that name; its onClick runs as the event system would call it
    // (an exception is printed and the game goes on), then a frame passes.
    static void Click(string name)
    {
        foreach (GameObject gameObject in EngineHost.SceneObjects())
        {
            Button button = gameObject.GetComponent<Button>();
            if (gameObject.name != name || !gameObject.activeInHierarchy || button == null || !button.enabled || !button.interactable) continue;
            try
            {
                button.onClick.Invoke();
            }
            catch (System.Exception exception)
            {
                Report(exception);
            }
            EngineHost.Step();
            return;
        }
        System.Console.Out.WriteLine("No active, interactable button named " + name);
    }

    // Selects the input field of that name and sets its text, or sets a slider's value; then a frame passes.
    static void Type(string name, string text)
    {
        GameObject target = GameObject.Find(name);
        InputField field = target == null ? null : target.GetComponent<InputField>();
        Slider slider = target == null ? null : target.GetComponent<Slider>();
        if (field == null && slider == null)
        {
            System.Console.Out.WriteLine("No active input field or slider named " + name);
            return;
        }
        float value = field == null ? Number(text) : 0f;
        try
        {
            if (field != null)
            {
                field.Select();
                field.text = text;
            }
            else slider.value = value;
        }
        catch (System.Exception exception)
        {
            Report(exception);
        }
        EngineHost.Step();
    }

    // The key down for a frame, then up for a frame.
    static void Key(string name)
    {
        KeyCode key;
        if (!System.Enum.TryParse(name, true, out key))
        {
            System.Console.Out.WriteLine("No key named " + name);
            return;
        }
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        EngineHost.SetKey(key, false);
        EngineHost.Step();
    }

    // The mouse pressed at the world point (x1, y1), moved to (x2, y2) over half a second and released there;
    // the same point twice is a tap: pressed for one frame.
    static void Drag(float x1, float y1, float x2, float y2)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            System.Console.Out.WriteLine("No main camera in this scene");
            return;
        }
        Vector3 from = camera.WorldToScreenPoint(new Vector3(x1, y1, 0f));
        Vector3 to = camera.WorldToScreenPoint(new Vector3(x2, y2, 0f));
        EngineHost.SetMouse(from, true);
        EngineHost.Step();
        int frames = x1 == x2 && y1 == y2 ? 0 : DragFrames;
        for (int i = 1; i <= frames; i++)
        {
            EngineHost.SetMouse(from + (to - from) * ((float)i / frames), true);
            EngineHost.Step();
        }
        EngineHost.SetMouse(to, false);
        EngineHost.Step();
    }

    static void Report(System.Exception exception)
    {
        System.Diagnostics.StackFrame frame = new System.Diagnostics.StackTrace(exception, false).GetFrame(0);
        System.Reflection.MethodBase method = frame == null ? null : frame.GetMethod();
        string place = method == null || method.DeclaringType == null ? "" : " at " + method.DeclaringType.FullName + "." + method.Name;
        System.Console.Out.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + place);
    }

    // What is on screen: the scene's active texts (input fields and sliders too), the sprites of its active images,
    // its buttons (interactable or not) and the objects with a renderer (material and position), one a line in the
    // order they were made.
    public static string Show()
    {
        StringBuilder listing = new StringBuilder();
        listing.Append("scene ").Append(EngineHost.ActiveSceneName).Append('\n');
        foreach (GameObject gameObject in EngineHost.SceneObjects())
        {
            if (!gameObject.activeInHierarchy || !InView(gameObject.transform)) continue;
            Text text = gameObject.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") listing.Append("text ").Append(gameObject.name).Append(": ").Append(text.text).Append('\n');
            InputField field = gameObject.GetComponent<InputField>();
            if (field != null) listing.Append("field ").Append(gameObject.name).Append(": ").Append(field.text).Append('\n');
            Slider slider = gameObject.GetComponent<Slider>();
            if (slider != null) listing.Append("slider ").Append(gameObject.name).Append(": ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            Image image = gameObject.GetComponent<Image>();
            Sprite sprite = image == null || !image.enabled ? null : image.overrideSprite != null ? image.overrideSprite : image.sprite;
            Button button = gameObject.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                listing.Append("button ").Append(gameObject.name).Append(button.interactable ? ": interactable" : ": not interactable");
                if (sprite != null) listing.Append(", sprite ").Append(sprite.name);
                listing.Append('\n');
            }
            else if (sprite != null) listing.Append("image ").Append(gameObject.name).Append(": ").Append(sprite.name).Append('\n');
            Renderer renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null && renderer.enabled)
            {
                listing.Append("object ").Append(gameObject.name).Append(": ").Append(renderer.material == null ? "no material" : renderer.material.name);
                listing.Append(" at ").Append(gameObject.transform.position.ToString()).Append('\n');
            }
        }
        return listing.ToString();
    }

    // Within the main camera's view, and so are its parents (a panel moved out of view takes its children along).
    static bool InView(Transform transform)
    {
        Camera camera = Camera.main;
        for (; camera != null && transform != null; transform = transform.parent)
        {
            Vector3 viewport = camera.WorldToViewportPoint(transform.position);
            if (viewport.x < 0f || viewport.x > 1f || viewport.y < 0f || viewport.y > 1f) return false;
        }
        return true;
    }
}
