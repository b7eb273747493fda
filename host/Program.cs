/*
 * Drives the game from standard input. Main creates the main scene's managers and runs one frame,
 * then reads lines until end of input or "quit". Each line is split on spaces, blank lines and
 * lines starting with # are skipped, and the first word picks the command in Run. The call and set
 * commands find the live component through FindType and Live and turn text arguments into the
 * needed types with Convert. Any error prints as one line starting with "! ", and the loop goes
 * on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Plays the Unity player's part: loads the main scene, runs a first frame, then carries out one
    /// command a line from standard input and prints what the game logs.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            MainScene.Load();
            Player.RunFrames(1);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries makes a run of spaces count as one, so "call  A.B   2" gives
                // the three words "call", "A.B" and "2".
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                try
                {
                    Run(words);
                }
                catch (Exception error)
                {
                    // Method.Invoke wraps any exception the called method throws in a
                    // TargetInvocationException, so the inner exception is printed instead, for
                    // example "! FormatException: ..." rather than the wrapper.
                    var inner = error is TargetInvocationException && error.InnerException != null ? error.InnerException : error;
                    Console.WriteLine("! " + inner.GetType().Name + ": " + inner.Message);
                }
            }
        }

        static void Run(string[] words)
        {
            switch (words[0])
            {
                case "frames":
                    // A missing N throws IndexOutOfRangeException, which Main catches and prints
                    // like any other error.
                    Player.RunFrames(int.Parse(words[1]));
                    break;
                case "key":
                    Player.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "screen":
                    Console.Write(Player.Screen());
                    break;
                case "add":
                    var type = FindType(words[1]);
                    new GameObject(type.Name).AddComponent(type);
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    break;
                case "set":
                    // The value may contain spaces: every word after the target is joined back
                    // with single spaces.
                    Set(words[1], string.Join(" ", words.Skip(2)));
                    break;
                default:
                    Console.WriteLine("! unknown command: " + words[0] + " (frames N, key K, call T.M args, set T.m value, add T, screen, quit)");
                    break;
            }
        }

        /// <summary>
        /// Calls a method on the live component of a type, as a button's OnClick or an inspector
        /// button does.
        /// </summary>
        static void Call(string target, string[] args)
        {
            var component = Live(target, out var name);
            // Any method whose name contains PurchaseSucceeded is refused before the lookup.
            if (name.Contains("PurchaseSucceeded"))
            {
                throw new InvalidOperationException("only the store reports a paid purchase; the host does not call " + name);
            }
            // Picks the first method with that name that is not internal-only and whose extra
            // parameters all have defaults. For example, M(int a, bool b = true) matches one or
            // two arguments but not zero. Overloads are not ranked, so the first match in
            // reflection order wins.
            var method = component.GetType().GetMethods(Flags).FirstOrDefault(m => m.Name == name && !m.IsAssembly && m.GetParameters().Length >= args.Length
                && m.GetParameters().Skip(args.Length).All(p => p.IsOptional))
                ?? throw new MissingMethodException(component.GetType().Name + " has no method " + name + " taking " + args.Length + " argument(s)");
            var parameters = method.GetParameters();
            // The given arguments are converted to the parameter types, and any remaining
            // parameters take their declared defaults.
            var values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            var result = method.Invoke(component, values);
            // Only primitive and string results are printed, as "= value"; void and object results
            // print nothing.
            if (method.ReturnType == typeof(bool) || method.ReturnType.IsPrimitive || method.ReturnType == typeof(string))
            {
                Console.WriteLine("= " + result);
            }
        }

        /// <summary>
        /// Sets a field or property on the live component of a type, as the inspector does.
        /// </summary>
        static void Set(string target, string value)
        {
            var component = Live(target, out var name);
            // Walks up from the component's type using DeclaredOnly, so private members of base
            // classes are found too. At each level a field is tried before a property, and the
            // most derived match wins.
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(component, Convert(value, field.FieldType));
                    return;
                }
                var property = type.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    property.SetValue(component, Convert(value, property.PropertyType));
                    return;
                }
            }
            // Reached only when no type in the chain declares the name.
            throw new MissingMemberException(component.GetType().Name, name);
        }

        static Component Live(string target, out string member)
        {
            // The last dot splits the type from the member, so full names work: "Ns.Type.member"
            // gives type "Ns.Type" and member "member". With no dot, dot is -1 and Substring(0,
            // -1) throws.
            var dot = target.LastIndexOf('.');
            member = target.Substring(dot + 1);
            var type = FindType(target.Substring(0, dot));
            // The generic FindObjectOfType<T> is called through reflection because the type is
            // known only at run time; it returns one such object or null.
            var find = typeof(Object).GetMethods().First(m => m.Name == "FindObjectOfType" && m.IsGenericMethod);
            var component = (Component)find.MakeGenericMethod(type).Invoke(null, null);
            if (component == null)
            {
                throw new InvalidOperationException("no live " + type.Name);
            }
            return component;
        }

        static Type FindType(string name)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes());
            // An exact full name wins over a short one. When several types share a short name,
            // such as UIManager in both UserInterface and UserInterface_Old, the first type found
            // is used.
            return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name)
                ?? throw new TypeLoadException("no type " + name);
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            // Invariant culture makes "0.5" parse as one half on any machine. Enums are parsed by
            // member name, for example Collapsed for UIBlock.State.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NonPublic lets call and set reach protected and private members, as the inspector
        /// reaches serialized fields.
        /// </summary>
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    }
}
