// Stand-in for the Windows API Code Pack's ExplorerBrowser control and KnownFolders, which no
// package registry here serves. Only what クイックファイルアクセスForm calls: an ExplorerBrowser that
// lists the entries of the folder it is navigated to in a child list box, and the Computer folder,
// whose entries are the drives of this machine shown as Explorer shows them: "<label> (<drive>)".
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellObject
    {
        private readonly Func<IEnumerable<string>> entries;

        internal ShellObject(Func<IEnumerable<string>> entries)
        {
            this.entries = entries;
        }

        internal IEnumerable<string> EntryNames()
        {
            return entries();
        }
    }

    public static class KnownFolders
    {
        public static ShellObject Computer
        {
            get { return new ShellObject(DriveNames); }
        }

        private static IEnumerable<string> DriveNames()
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string label = "";
                try { label = drive.VolumeLabel; } catch { }
                string name = drive.Name.Length > 1 ? drive.Name.TrimEnd(Path.DirectorySeparatorChar) : drive.Name;
                yield return label + " (" + name + ")";
            }
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Controls.WindowsForms
{
    public class ExplorerBrowser : UserControl
    {
        private readonly ListBox itemsView = new ListBox { Dock = DockStyle.Fill };

        public ExplorerBrowser()
        {
            Controls.Add(itemsView);
        }

        public void Navigate(Microsoft.WindowsAPICodePack.Shell.ShellObject shellObject)
        {
            itemsView.BeginUpdate();
            itemsView.Items.Clear();
            foreach (string name in shellObject.EntryNames())
            {
                itemsView.Items.Add(name);
            }
            itemsView.EndUpdate();
        }
    }
}
