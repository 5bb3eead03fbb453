/*
 * Runs the game from the console. Main builds the scene once, prints the help, then hands each
 * input line to Run until Run returns false or the input ends. Run turns a command into an action
 * on the scene, such as calling a public script method, setting a slider, pressing keys or
 * waiting, and then advances frames. quitRequested is set through Application.quitting and cleared
 * at the start of every Run, so a quit raised during a command ends the loop right after it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part on a console: builds the scene, then turns each typed command into
/// button presses, keys and frames, until quit, Application.Quit or the end of the input.
/// </summary>
public static class Commands
{
    const string Help = "Commands: click <object> <method> [argument] | slide <object> <value> | keys <letters> | wait <seconds> | screen | quit";
    static bool quitRequested;

    static Commands() => Application.quitting += () => quitRequested = true;

    public static void Main()
    {
        GameScene.Build();
        Console.WriteLine(Help);
        string line;
        // ReadLine gives null at the end of input, which ends the loop just as quit or
        // Application.Quit does.
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Runs one command; false once the program should end.</summary>
    public static bool Run(string line)
    {
        quitRequested = false;
        // At most four pieces, so everything after the method name stays one argument: "click A B
        // x y" gives words[3] = "x y".
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                // A blank line has no first word and does nothing, not even a frame.
                case null:
                    break;
                case "quit":
                    return false;
                case "click":
                    // A missing object or method word throws IndexOutOfRangeException, which the
                    // catch below prints with the help; one frame follows each click.
                    Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                    EngineLoop.Step(GameScene.Frame);
                    break;
                case "slide":
                    Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    EngineLoop.Step(GameScene.Frame);
                    break;
                case "keys":
                    // One key per frame: "keys ab" presses a and steps, then presses b and steps;
                    // each Step clears the key, so every press is seen in exactly one frame.
                    foreach (char key in words[1])
                    {
                        Input.Press(key.ToString());
                        EngineLoop.Step(GameScene.Frame);
                    }
                    break;
                case "wait":
                    // Seconds become whole frames: "wait 1" runs 1 / 0.02 = 50 frames, while "wait
                    // 0.01" gives 0.5, which rounds to even, 0, and runs none.
                    for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / GameScene.Frame); i > 0; i--)
                        EngineLoop.Step(GameScene.Frame);
                    break;
                case "screen":
                    Console.Write(Describe());
                    break;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message + "\n" + Help);
        }
        // True unless Application.Quit was called during this command, even when the command
        // failed.
        return !quitRequested;
    }

    static GameObject Find(string name) => GameScene.Find(name) ?? throw new ArgumentException("No object named " + name);

    static void Click(string objectName, string methodName, string argument)
    {
        // Throws ArgumentException for an unknown object, which Run prints; the store check below
        // only runs for objects that exist.
        GameObject target = Find(objectName);
        // The store's purchase callbacks: there is no store here, and it answers unpaid.
        if (methodName == "AcquistaCoin" || methodName == "NoAdsComplete")
        {
            Console.WriteLine("Store: the purchase was not paid; nothing is bought.");
            return;
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // DeclaredOnly finds only methods declared by the script's own class, not inherited
            // ones; the first script on the object that has one is used.
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (method == null)
                continue;
            ParameterInfo[] parameters = method.GetParameters();
            // The argument text is converted to the first parameter's type, e.g. "3" for an int;
            // with no argument and a value-type parameter, ChangeType throws and Run prints the
            // error.
            object[] arguments = parameters.Length == 0 ? null
                : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                method.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                // Exceptions thrown inside the called method are printed as the engine's console
                // would show them, and Run still steps the frame afterwards.
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
            // Stops at the first match, so a method found on two scripts of the object runs only
            // once.
            return;
        }
        Console.WriteLine($"No method {methodName} on {objectName}");
    }

    /// <summary>Every active object, with its text, slider value or sprite; then the mixer.</summary>
    public static string Describe()
    {
        var screen = new StringBuilder();
        // One line per active object in creation order, whether created by Build or instantiated
        // later.
        foreach (GameObject go in EngineLoop.Objects.Where(o => o.activeInHierarchy))
        {
            // Only one parent level is shown, as "parent/child"; deeper ancestors are left out.
            string name = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
            // The first of text (newlines escaped to keep one line), slider value or image sprite
            // name; an object with none of these prints its name alone.
            string value = go.GetComponent<Text>()?.text.Replace("\n", "\\n")
                           ?? go.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture)
                           ?? go.GetComponent<Image>()?.sprite?.name;
            screen.AppendLine(value == null ? name : name + ": " + value);
        }
        AudioMixer mixer = GameScene.Mixer;
        // The current snapshot's name or "none", then each mixer value set so far, e.g. -3.333
        // prints as "-3.33 dB".
        screen.AppendLine("mixer snapshot: " + (mixer.current?.name ?? "none")
                          + string.Concat(mixer.Values.Select(v => $", {v.Key} {v.Value.ToString("0.##", CultureInfo.InvariantCulture)} dB")));
        return screen.ToString();
    }
}
