// The page's part: creates a SADIX and calls one of its public methods by name, as the desktop
// shell's page script does through IDispatch, after asking the control's IObjectSafety as a
// browser does. Usage: Example.exe [--dwg FILE] METHOD [ARG...]
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AutoCAD_ActiveX;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length > 1 && args[0] == "--dwg")
        {
            new AutoCAD.AcadApplication(args[1]);
            args = args.Skip(2).ToArray();
        }
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: Example.exe [--dwg FILE] METHOD [ARG...]");
            return 2;
        }
        var control = new SADIX();
        Guid iidIDispatch = new Guid("00020400-0000-0000-C000-000000000046");
        const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 1;
        if (((IObjectSafety)control).SetInterfaceSafetyOptions(ref iidIDispatch, INTERFACESAFE_FOR_UNTRUSTED_CALLER, INTERFACESAFE_FOR_UNTRUSTED_CALLER) != 0)
        {
            Console.Error.WriteLine("SADIX is not safe for scripting: nothing is called.");
            return 1;
        }
        string[] values = args.Skip(1).ToArray();
        MethodInfo method = typeof(SADIX).GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == args[0] && m.GetParameters().Length == values.Length);
        if (method == null)
        {
            Console.Error.WriteLine("SADIX has no public method " + args[0] + " with " + values.Length + " arguments.");
            return 2;
        }
        object[] arguments = method.GetParameters()
            .Select((p, i) => Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object answer = method.Invoke(control, arguments);
        if (answer is DataTable)
        {
            foreach (DataRow row in ((DataTable)answer).Rows)
                Console.WriteLine(string.Join(",", row.ItemArray));
        }
        else if (answer is IEnumerable && !(answer is string))
        {
            foreach (object item in (IEnumerable)answer)
                Console.WriteLine(item);
        }
        else
        {
            Console.WriteLine(answer);
        }
        return 0;
    }
}
