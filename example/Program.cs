// The example host: does what an ASCOM client and COM do for a driver, and no more.
//   Example.exe PROGID|STATIC_CLASS
// A ProgId (ASCOM.Giotto.CoverCalibrator) creates the driver class whose ProgId fits; the full name
// of a static class (ASCOM.EagleSwitch.SharedResources) has its members called. Then one command a
// line from standard input, "Member [args]": a property or field is read, or set when a value
// follows; a method is called with its arguments converted to its parameter types (the last one
// takes the rest of the line). It prints the result, or the exception's type and message.
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example.exe PROGID|STATIC_CLASS");
                return 2;
            }
            Assembly drivers = typeof(ASCOM.Giotto.CoverCalibrator).Assembly;
            ApplyConfiguredSettings(drivers);
            Type type = drivers.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == args[0]);
            object driver = null;
            if (type != null)
                driver = Activator.CreateInstance(type);
            else
                type = drivers.GetType(args[0]);
            if (type == null || (driver == null && !(type.IsAbstract && type.IsSealed)))
            {
                Console.Error.WriteLine("no driver with ProgId, nor static class, " + args[0]);
                return 2;
            }
            Console.WriteLine($"{args[0]}: {(driver == null ? "static class" : "created " + type.FullName)}");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    Console.WriteLine(Show(Run(type, driver, line)));
                }
                catch (Exception ex)
                {
                    if (ex is TargetInvocationException && ex.InnerException != null)
                        ex = ex.InnerException;
                    Console.WriteLine($"{ex.GetType().FullName}: {ex.Message}");
                }
            }
            type.GetMethod("Dispose", Type.EmptyTypes)?.Invoke(driver, null);
            return 0;
        }

        /// <summary>
        /// Mono's settings provider reads the userSettings of this program's config file as empty
        /// values, where .NET takes them as the defaults; this sets them on the drivers' settings
        /// wherever the value is still the built-in default.
        /// </summary>
        private static void ApplyConfiguredSettings(Assembly drivers)
        {
            ConfigurationSectionGroup group = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSectionGroup("userSettings");
            foreach (ClientSettingsSection section in group?.Sections.OfType<ClientSettingsSection>() ?? Enumerable.Empty<ClientSettingsSection>())
            {
                var settings = (ApplicationSettingsBase)drivers.GetType(section.SectionInformation.Name).GetProperty("Default").GetValue(null);
                foreach (SettingElement element in section.Settings)
                {
                    SettingsProperty property = settings.Properties[element.Name];
                    if (Equals(settings[element.Name], Convert((string)property.DefaultValue, property.PropertyType)))
                        settings[element.Name] = Convert(element.Value.ValueXml.InnerText.Trim(), property.PropertyType);
                }
            }
        }

        private static object Run(Type type, object driver, string line)
        {
            BindingFlags flags = BindingFlags.Public | (driver == null ? BindingFlags.Static : BindingFlags.Instance);
            string[] parts = line.Split(new[] { ' ' }, 2);
            string name = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : null;

            PropertyInfo property = type.GetProperty(name, flags);
            FieldInfo field = type.GetField(name, flags);
            if (property != null || field != null)
            {
                Type valueType = property?.PropertyType ?? field.FieldType;
                if (rest == null)
                    return property != null ? property.GetValue(driver) : field.GetValue(driver);
                object value = Convert(rest, valueType);
                if (property != null)
                    property.SetValue(driver, value);
                else
                    field.SetValue(driver, value);
                return "ok";
            }

            foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.Name == name))
            {
                ParameterInfo[] parameters = method.GetParameters();
                string[] given = rest == null || parameters.Length == 0 ? new string[0] : rest.Split(new[] { ' ' }, parameters.Length);
                if ((rest != null && parameters.Length == 0) || given.Length < parameters.Count(p => !p.IsOptional) || given.Length > parameters.Length)
                    continue;
                object[] values = parameters.Select((p, i) => i < given.Length ? Convert(given[i], p.ParameterType) : p.DefaultValue).ToArray();
                object result = method.Invoke(driver, values);
                return method.ReturnType == typeof(void) ? "ok" : result;
            }
            throw new MissingMemberException(type.FullName, name);
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static string Show(object result)
        {
            if (result == null)
                return "null";
            if (result is string || result is Enum || result.GetType().IsPrimitive)
                return System.Convert.ToString(result, CultureInfo.InvariantCulture);
            return JsonConvert.SerializeObject(result);
        }
    }
}
