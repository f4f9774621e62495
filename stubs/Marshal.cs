// Stand-in for COM's running objects. Mono has no Marshal.GetActiveObject, so webcad could reach
// no running AutoCAD: this class takes the place of InteropServices' Marshal for webcad's calls.
// It answers the stand-in started in this process under that ProgId, and otherwise hands on to
// System.Runtime.InteropServices.Marshal.GetActiveObject.
using System.Linq;
using System.Runtime.InteropServices;

namespace wcad
{
    public static class Marshal
    {
        public static object GetActiveObject(string progID)
        {
            object running = AutoCAD.AcadApplication.Running.FirstOrDefault(o =>
                o.GetType().GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == progID));
            return running ?? System.Runtime.InteropServices.Marshal.GetActiveObject(progID);
        }
    }
}
