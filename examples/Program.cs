// The example host: it does a COM client's part. It creates one BRIREVAN.SCAN, then reads standard input line by line:
// a member's name (a dotted name reaches a field's object), then its arguments, separated by tabs.
// A method prints what it returns, then each out value; a field or property is printed, or set to the one argument.
using System;
using System.Linq;
using System.Reflection;
using SOLVEDOR;

static class Program
{
    [STAThread]
    static void Main()
    {
        object component = new brirevan_twain();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split('\t');
            string[] path = parts[0].Split('.');
            string[] args = parts.Skip(1).ToArray();
            try
            {
                object target = component;
                foreach (string name in path.Take(path.Length - 1))
                    target = Get(target, name);
                MethodInfo method = target.GetType().GetMethod(path.Last());
                if (method == null)
                {
                    if (args.Length == 0)
                        Console.WriteLine(Get(target, path.Last()));
                    else
                        Set(target, path.Last(), args[0]);
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                int next = 0;
                foreach (ParameterInfo parameter in parameters.Where(p => !p.IsOut))
                    values[parameter.Position] = next < args.Length
                        ? Convert.ChangeType(args[next++], parameter.ParameterType)
                        : parameter.DefaultValue;
                Console.WriteLine(method.Invoke(target, values));
                foreach (ParameterInfo parameter in parameters.Where(p => p.IsOut))
                    Console.WriteLine(values[parameter.Position]);
            }
            catch (Exception ex)
            {
                Console.WriteLine("! " + (ex.InnerException ?? ex).Message);
            }
        }
    }

    static object Get(object target, string name)
    {
        FieldInfo field = target.GetType().GetField(name);
        return field != null ? field.GetValue(target) : target.GetType().GetProperty(name).GetValue(target);
    }

    static void Set(object target, string name, string value)
    {
        FieldInfo field = target.GetType().GetField(name);
        PropertyInfo property = target.GetType().GetProperty(name);
        if (field != null)
            field.SetValue(target, Convert.ChangeType(value, field.FieldType));
        else
            property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
    }
}
