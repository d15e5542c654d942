// The start: builds the scene and plays Unity's player loop on the engine stand-in, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Every frame the host is stepped advances Time by this, sixty frames a simulated second; wait
    /// turns its seconds into a count of these steps.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Main()
    {
        // Loaded before the scene is built and the first frame runs, so PlayerPrefs give the saved
        // values from then on; they are written back only by the Save after input ends.
        Host.KeepPlayerPrefsIn("playerprefs.txt");
        ExampleScene.Build();
        // One frame before the first status line, so active scripts have had Start called.
        Host.Frame(FrameTime);
        Console.WriteLine(Status());
        string line;
        // Each non-blank line runs one command and prints its answer, if it has one, and then the
        // status line.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            string answer;
            // Malformed arguments become bad command. For example, wait with no number passes null
            // to float.Parse and throws ArgumentNullException, and a key name not in KeyCode makes
            // Enum.Parse throw ArgumentException. A TargetInvocationException comes from Click's
            // reflective calls, and the message of its inner exception is shown.
            try { answer = Execute(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException) { answer = "bad command: " + line; }
            catch (TargetInvocationException e) { answer = "error: " + e.InnerException.Message; }
            // Commands that act silently answer with an empty string, so only the status line
            // follows them.
            if (answer.Length > 0) Console.WriteLine(answer);
            Console.WriteLine(Status());
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Steps whole frames until the summed time comes within 0.0001 of seconds. So wait 0.05 runs
    /// three frames (t = 0, 1/60, 2/60) even if float rounding leaves 3/60 just under 0.05, and
    /// zero or less runs none.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += FrameTime) Host.Frame(FrameTime);
    }

    /// <summary>
    /// Input moves a press into the next frame only. So the first frame sees GetMouseButtonDown(0)
    /// and the second sees GetMouseButtonUp(0).
    /// </summary>
    public static void Tap()
    {
        Host.PressMouseButton(0);
        Host.Frame(FrameTime);
        Host.ReleaseMouseButton(0);
        Host.Frame(FrameTime);
    }

    // Runs one command; returns what it has to say beside the status line.
    public static string Execute(string line)
    {
        // words[0] is the command and words[1] its argument, null when absent. Click, trigger and
        // collide read a third word, and show joins all the rest, so names with spaces work there.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "tap": Tap(); return "";
            // Invariant culture, so 0.5 reads the same whatever the machine's locale.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
            case "seed": UnityEngine.Random.InitState(int.Parse(arg)); return "";
            case "key":
                // The name must match a KeyCode member exactly, such as Space or A; the frame
                // after the press is the one in which GetKeyDown is true.
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                Host.Frame(FrameTime);
                return "";
            case "click": return Click(arg, words.Length > 2 ? words[2] : null);
            case "trigger":
            // Trigger and collide differ only in the message Contact sends.
            case "collide": return words.Length < 3 ? "usage: " + words[0] + " <object> <other>" : Contact(words[0] == "trigger", arg, words[2]);
            case "show": return Show(string.Join(" ", words.Skip(1)));
            case "open":
            case "close":
                GameObject target = Find(arg);
                if (target == null) return "no object " + arg;
                // Open activates and close deactivates; the following frame lets scripts react
                // before the status line.
                target.SetActive(words[0] == "open");
                Host.Frame(FrameTime);
                return "";
            default: return "unknown command: " + words[0];
        }
    }

    static GameObject Find(string name)
    {
        if (name == null) return null;
        // ExampleScene.Named is looked up only when GameObject.Find gives null.
        return GameObject.Find(name) ?? (ExampleScene.Named.TryGetValue(name, out GameObject go) ? go : null);
    }

    // As a UI button's On Click: a public method on the scene's active object of that class.
    static string Click(string target, string number)
    {
        // The target is Class.Method; a target with no dot, or with more than one, gives unknown
        // class. The class name is looked up as Assembly.GetType takes it, in the assembly that
        // holds GameScene.
        string[] parts = (target ?? "").Split('.');
        Type type = parts.Length == 2 ? typeof(GameScene).Assembly.GetType(parts[0]) : null;
        if (type == null) return "unknown class: " + target;
        // FindObjectOfType<T> is built for the runtime type by reflection, because the type is
        // only known from the command.
        object script = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        if (script == null) return "no active " + parts[0];
        // Takes the first public method of that name with at most one parameter. Given a number,
        // only one-parameter methods qualify; without one, a one-parameter method gets its
        // parameter's declared default.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length <= 1 && (number == null || m.GetParameters().Length == 1));
        if (method == null) return "unknown method: " + target;
        // The number is read as an int and converted to the parameter's type, so 3 reaches a float
        // parameter as 3f; a non-number throws FormatException and gives bad command.
        object[] args = method.GetParameters().Select(p => number != null ? Convert.ChangeType(int.Parse(number), p.ParameterType) : p.DefaultValue).ToArray();
        method.Invoke(script, args);
        Host.Frame(FrameTime);
        return "";
    }

    // The contact the stand-in does not detect: the object and the nearest active object so tagged, or so named.
    // As in Unity, they touch only when both are active and their colliders enabled.
    public static string Contact(bool trigger, string objectName, string other)
    {
        GameObject first = Find(objectName);
        if (first == null) return "no object " + objectName;
        // Candidates come from the tag first and, only when nothing has that tag, from objects of
        // that name. The first object itself is excluded, and the candidate nearest to it wins.
        GameObject[] candidates = GameObject.FindGameObjectsWithTag(other);
        if (candidates.Length == 0)
            candidates = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == other).Select(t => t.gameObject).ToArray();
        GameObject second = candidates.Where(go => go != first).OrderBy(go => Distance(go.transform.position, first.transform.position)).FirstOrDefault();
        if (second == null) return "no object " + other;
        // Both objects must pass Touches; otherwise nothing is sent.
        if (!Touches(first) || !Touches(second)) return "no contact between " + objectName + " and " + other;
        if (trigger)
        {
            // Each side receives the message with the other's collider, so both handlers run, as
            // in Unity.
            first.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
            second.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
        }
        else
        {
            // Each Collision2D carries the other object, so each side's handler sees its partner.
            first.SendMessage("OnCollisionEnter2D", new Collision2D(second));
            second.SendMessage("OnCollisionEnter2D", new Collision2D(first));
        }
        Host.Frame(FrameTime);
        return "";
    }

    static bool Touches(GameObject go)
    {
        Collider2D collider = go.GetComponent<Collider2D>();
        return go.activeInHierarchy && collider != null && collider.enabled;
    }

    /// <summary>
    /// Gives the squared distance, which is enough for ordering because squaring keeps the order of
    /// non-negative lengths, and it skips a square root; a difference of (3, 4, 0) gives 25.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return d.x * d.x + d.y * d.y + d.z * d.z;
    }

    public static string Show(string name)
    {
        GameObject go = Find(name);
        if (go == null) return "no object " + name;
        Transform t = go.transform;
        // Position is in world space, angle is the local z rotation to one decimal, and scale is
        // local.
        string text = string.Format(CultureInfo.InvariantCulture, "{0}: {1} at {2} angle {3:F1} scale {4}",
            go.name, go.activeInHierarchy ? "active" : "inactive", t.position, t.localEulerAngles.z, t.localScale);
        return text + Describe(go);
    }

    /// <summary>
    /// Walks the object and all its descendants depth first, adding a segment for each text, image,
    /// renderer, light, camera and audio component found.
    /// </summary>
    static string Describe(GameObject go)
    {
        string text = "";
        if (go.GetComponent<Text>() != null) text += " | " + go.name + " text \"" + go.GetComponent<Text>().text + "\"";
        if (go.GetComponent<TextMesh>() != null) text += " | " + go.name + " text \"" + go.GetComponent<TextMesh>().text + "\"";
        if (go.GetComponent<Image>() != null) text += " | " + go.name + " image " + go.GetComponent<Image>().sprite?.name + Colour(go, go.GetComponent<Image>().color);
        if (go.GetComponent<SpriteRenderer>() != null) text += " | " + go.name + " sprite " + go.GetComponent<SpriteRenderer>().sprite?.name + Colour(go, go.GetComponent<SpriteRenderer>().color);
        else if (go.GetComponent<Renderer>()?.sharedMaterial != null) text += Colour(go, go.GetComponent<Renderer>().sharedMaterial.color);
        if (go.GetComponent<Light>() != null) text += Colour(go, go.GetComponent<Light>().color);
        if (go.GetComponent<Camera>() != null) text += Colour(go, go.GetComponent<Camera>().backgroundColor);
        AudioSource audio = go.GetComponent<AudioSource>();
        // lastClip is the last clip played on this source, or none if it has played nothing.
        if (audio != null) text += string.Format(CultureInfo.InvariantCulture, " | {0} audio {1} pitch {2:F2}", go.name, audio.lastClip?.name ?? "none", audio.pitch);
        for (int i = 0; i < go.transform.childCount; i++) text += Describe(go.transform.GetChild(i).gameObject);
        return text;
    }

    static string Colour(GameObject go, Color color) { return " | " + go.name + " colour " + color; }

    /// <summary>
    /// Reads everything from GameScene.instance, so the scene must be built and that instance set
    /// before the first call.
    /// </summary>
    public static string Status()
    {
        GameScene scene = GameScene.instance;
        // The current mode's object is the entry of m_listModes at GetMode().
        FDGamesceneInstance mode = scene.m_listModes[scene.GetMode()];
        string message = scene.m_textMessage.gameObject.activeSelf ? scene.m_textMessage.text : "";
        // The fallback applies only when the main message is hidden or empty and the mode's
        // runtime type has a public field m_objectMessage.
        FieldInfo modeMessage = mode.GetType().GetField("m_objectMessage");
        if (message == "" && modeMessage != null)
        {
            var shown = (GameObject)modeMessage.GetValue(mode);
            // That object's text counts only while its local x is above -9999; an object placed
            // further left is taken as not showing.
            if (shown.transform.localPosition.x > -9999) message = shown.GetComponent<TextMesh>().text;
        }
        return string.Format("mode {0} {1} | {2} | score {3} | {4} | coins {5} | message {6}", scene.GetMode(), mode.GetType().Name,
            scene.m_eState, scene.m_textScore.text, scene.m_textBest.text, scene.GetCurrentCoins(), message);
    }
}
