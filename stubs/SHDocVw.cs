// Stand-in for the shell's SHDocVw library: the open browser windows that webcad.IEtop walks.
// This machine has no such windows, so the list is empty.
using System.Collections;
using System.Collections.Generic;

namespace SHDocVw
{
    public class InternetExplorer
    {
        public string LocationName { get; set; }
        public int HWND { get; set; }
    }

    public class ShellWindows : IEnumerable
    {
        private readonly List<InternetExplorer> windows = new List<InternetExplorer>();

        public IEnumerator GetEnumerator()
        {
            return windows.GetEnumerator();
        }
    }
}
