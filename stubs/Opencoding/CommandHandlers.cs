// Stand-in for Opencoding.CommandHandlerSystem (Opencoding Debug Console): the [CommandHandler] attribute
// and the registry of marked members that console command lines run against.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute
    {
        public string Description { get; set; }
    }

    public static class CommandHandlers
    {
        private static readonly Dictionary<string, (object target, MemberInfo member)> _handlers =
            new Dictionary<string, (object, MemberInfo)>(StringComparer.OrdinalIgnoreCase);

        static CommandHandlers()
        {
            UnityEngine.Host.Reset += _handlers.Clear;
        }

        /// <summary>Records target's members marked [CommandHandler], private ones included, by name.</summary>
        public static void RegisterCommandHandlers(object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var member in target.GetType().GetMembers(flags))
            {
                if (member.IsDefined(typeof(CommandHandlerAttribute))) _handlers[member.Name] = (target, member);
            }
        }

        // "name" prints a property or field, "name value" sets it, "name args..." calls a method.
        internal static string Execute(string commandLine)
        {
            var parts = commandLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            if (!_handlers.TryGetValue(parts[0], out var handler)
                || (handler.target is UnityEngine.Object owner && owner == null))
            {
                return "Unknown command: " + parts[0];
            }
            var args = parts.AsSpan(1).ToArray();
            object target = handler.target;
            try
            {
                switch (handler.member)
                {
                    case PropertyInfo property:
                        if (args.Length > 0) property.SetValue(target, Parse(args[0], property.PropertyType));
                        return property.Name + " = " + Format(property.GetValue(target));
                    case FieldInfo field:
                        if (args.Length > 0) field.SetValue(target, Parse(args[0], field.FieldType));
                        return field.Name + " = " + Format(field.GetValue(target));
                    case MethodInfo method:
                        var parameters = method.GetParameters();
                        if (args.Length != parameters.Length) return $"{method.Name} takes {parameters.Length} argument(s)";
                        var values = new object[args.Length];
                        for (int i = 0; i < args.Length; i++) values[i] = Parse(args[i], parameters[i].ParameterType);
                        object result = method.Invoke(target, values);
                        return method.ReturnType == typeof(void) ? "" : Format(result);
                }
            }
            catch (Exception e)
            {
                return "Error: " + (e.InnerException ?? e).Message;
            }
            return "";
        }

        private static object Parse(string text, Type type) =>
            type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

        private static string Format(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
