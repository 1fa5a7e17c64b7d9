// The example: does the engine's part. Builds the named scene's objects in code, runs one frame per input,
// then idle frames, then prints every active text of the loaded scenes.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Scenes.Has(args[0]))
            {
                Console.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", Scenes.Names) + "> [input ...]");
                return 2;
            }

            Host.Reset();
            Scenes.Register();
            SceneManager.LoadScene(args[0]);
            Settle();

            foreach (string input in args.Skip(1))
            {
                Console.WriteLine("> " + input);
                Run(input);
            }

            Host.Idle();
            PrintTexts();
            return 0;
        }

        /// <summary>Idle frames for a second, so the scene's Start and input delays are done.</summary>
        public static void Settle()
        {
            for (int i = 0; i < 10; i++)
                Host.Frame();
        }

        /// <summary>An input, one frame: "wait", keys joined by '+', or "Object.Method[:arg]"; "print" prints the texts (no frame).</summary>
        public static void Run(string input)
        {
            if (input == "print")
                PrintTexts();
            else if (input == "wait")
                Host.Frame();
            else if (input.Contains('.'))
            {
                Call(input);
                Host.Frame();
            }
            else
                Host.Frame(input.Split('+').Select(Key).ToArray());
        }

        /// <summary>A KeyCode name; Up, Down, Left and Right are the arrow keys.</summary>
        private static KeyCode Key(string name) => Enum.TryParse(name, true, out KeyCode key) ? key : Enum.Parse<KeyCode>(name + "Arrow", true);

        /// <summary>What a UI Button's onClick or a pointer event does: calls a public method of a component on that object.</summary>
        public static void Call(string input)
        {
            string[] parts = input.Split(':', 2);
            int dot = parts[0].LastIndexOf('.');
            string objectName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
            GameObject target = Host.Find(objectName) ?? throw new ArgumentException("no object " + objectName);

            foreach (Component component in target.GetComponents<Component>())
            {
                var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (parts.Length > 1 || m.IsStatic && m.GetParameters().FirstOrDefault()?.ParameterType.IsInstanceOfType(component) == true ? 1 : 0));
                if (method == null) continue;

                object[] arguments = parts.Length > 1 ? new[] { Convert(parts[1], method.GetParameters()[0].ParameterType) } : method.GetParameters().Length == 1 ? new object[] { component } : new object[0];
                method.Invoke(component, arguments);
                return;
            }
            throw new ArgumentException("no method " + input);
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(UnityEngine.EventSystems.PointerEventData))
                return new UnityEngine.EventSystems.PointerEventData(null) { button = Enum.Parse<UnityEngine.EventSystems.PointerEventData.InputButton>(value, true) };
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void PrintTexts()
        {
            foreach (GameObject gameObject in Host.Objects.Where(o => o.activeInHierarchy))
            {
                foreach (TMP_Text text in gameObject.GetComponents<TMP_Text>())
                    Console.WriteLine($"{gameObject.name}: {text.text}");
                foreach (UnityEngine.UI.Text text in gameObject.GetComponents<UnityEngine.UI.Text>())
                    Console.WriteLine($"{gameObject.name}: {text.text}");
                foreach (TMP_InputField field in gameObject.GetComponents<TMP_InputField>())
                    Console.WriteLine($"{gameObject.name}: {field.text}");
                foreach (UnityEngine.UI.Toggle toggle in gameObject.GetComponents<UnityEngine.UI.Toggle>())
                    Console.WriteLine($"{gameObject.name}: {(toggle.isOn ? "on" : "off")}");
            }
        }
    }
}
