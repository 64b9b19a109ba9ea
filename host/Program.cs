// The example host: it plays Outlook's part for the add-in. It loads a mailbox folder into the
// Outlook stand-in, creates AddinModule and starts it as Outlook would, then runs one command.
using System;
using System.IO;
using System.Windows.Forms;

using MessageCenter;
using MessageExport;
using SharePointStandIn;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Host {
    /// <summary>
    /// Drives the add-in from the command line in place of Outlook. Main returns 2 on bad usage and
    /// 0 after the command. An exception from a command passes out of Main once the finally block
    /// has shut the add-in down.
    /// </summary>
    public static class Program {
        const string Usage =
            "usage: host.exe <mailbox> <command> [argument] [--sharepoint <folder>]\n" +
            "  export [profile]   export the first store's Inbox with the profile (default: the active one)\n" +
            "  edit [profile] | copy [profile] | new | lock | unlock   the profile commands\n" +
            "  pane               show the export pane\n" +
            "  update             check for updates\n" +
            "  deliver <message file> [store]   new mail arrives, then the timer ticks\n" +
            "  tick [seconds]     one beat of the add-in's timer, or its timer running for that long";

        /// <summary>The library's port, the same in every run, so that a URL saved in one run answers in the next.</summary>
        const int SharePointPort = 18080;

        [STAThread]
        public static int Main(string[] args) {
            // The --sharepoint pair may stand anywhere. When a folder follows it, the library is
            // started and both words are cut out, so the positions below still see mailbox and
            // command first. For box export --sharepoint lib P, sp is 2: the first copy keeps box
            // and export, and the second moves P from index 4 to index 2.
            int sp = Array.IndexOf(args, "--sharepoint");
            DocumentLibraryServer library = null;
            if (sp >= 0 && sp + 1 < args.Length) {
                library = new DocumentLibraryServer();
                library.Start(args[sp + 1], SharePointPort);
                Console.WriteLine("SharePoint library: " + library.Url);
                string[] rest = new string[args.Length - 2];
                Array.Copy(args, rest, sp);
                Array.Copy(args, sp + 2, rest, sp, args.Length - sp - 2);
                args = rest;
                }
            string[] commands = { "export", "edit", "copy", "new", "lock", "unlock", "update", "tick", "pane", "deliver" };
            // Rejects the run with exit code 2 unless the mailbox folder exists, the command is
            // known, and deliver has its message file.
            if (args.Length < 2 || !Directory.Exists(args[0]) || Array.IndexOf(commands, args[1]) < 0 || (args[1] == "deliver" && args.Length < 3)) {
                Console.Error.WriteLine(Usage);
                return 2;
                }
            // The mailbox is loaded before Start because Start reads the first store's Inbox to
            // build the selection the add-in sees.
            Outlook.Application outlook = Outlook.Application.FromFolder(args[0]);
            AddinModule module = Start(outlook);
            string argument = args.Length > 2 ? args[2] : null;
            try {
                switch (args[1]) {
                    case "export": module.Export(Profile(argument)); break;
                    case "edit": module.EditProfile(Profile(argument)); break;
                    case "copy": module.CopyProfile(Profile(argument)); break;
                    case "new": module.NewProfile(); break;
                    case "lock": module.LockProfiles(); break;
                    case "unlock": module.UnlockProfiles(); break;
                    case "update": module.CheckForUpdates(); break;
                    case "tick":
                        if (argument == null) {
                            module.Tick();
                            break;
                            }
                        // With a number of seconds the interval is in milliseconds, so tick 5
                        // gives 5000. Application.Run then pumps messages, letting timers on this
                        // thread fire, until this timer ends the loop.
                        Timer stop = new Timer { Interval = int.Parse(argument) * 1000 };
                        stop.Tick += delegate { Application.ExitThread(); };
                        stop.Start();
                        Application.Run();
                        break;
                    case "pane": ShowPane(module); break;
                    case "deliver":
                        // Store indexes start at 1, so Stores[1] is the first store, used when no
                        // store name follows the message file.
                        Outlook.MailItem item = outlook.Deliver(argument, args.Length > 3 ? args[3] : outlook.Session.Stores[1].DisplayName);
                        Console.WriteLine("delivered " + item.Subject);
                        module.Tick();
                        break;
                    }
                }
            finally {
                // Runs even when the command throws, so the add-in is shut down and the library
                // stopped before Main exits.
                module.Shutdown();
                if (library != null)
                    library.Stop();
                }
            return 0;
            }

        /// <summary>
        /// What Outlook does for the add-in: it opens the first store's Inbox in the explorer,
        /// with its items selected, then starts the add-in.
        /// </summary>
        public static AddinModule Start(Outlook.Application outlook) {
            // When the mailbox has no stores, the explorer keeps its folder and nothing is
            // selected, yet the add-in still starts.
            Outlook.Explorer explorer = outlook.ActiveExplorer();
            if (outlook.Session.Stores.Count > 0) {
                explorer.CurrentFolder = outlook.Session.Stores[1].GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                foreach (object item in explorer.CurrentFolder.Items)
                    explorer.AddToSelection(item);
                }
            AddinModule module = new AddinModule();
            module.Startup(outlook);
            return module;
            }

        /// <summary>
        /// A missing name yields null and leaves the choice of profile to the add-in. An unknown
        /// name throws before the command runs.
        /// </summary>
        static ExportProfile Profile(string name) {
            if (name == null)
                return null;
            ExportProfile profile = MessageExport.Context.Instance.Profiles.Item(name);
            if (profile == null)
                throw new ArgumentException("no profile named " + name);
            return profile;
            }

        /// <summary>
        /// Shows the pane as Outlook shows it; the pane decides in ADXBeforeFormShow whether it
        /// stays visible.
        /// </summary>
        static void ShowPane(AddinModule module) {
            // Show runs the pane's own showing logic. If the pane is not visible afterwards, the
            // host returns at once instead of running a message loop that nothing would end.
            Form pane = module.ExportPane;
            pane.Show();
            if (!pane.Visible) {
                Console.WriteLine("the export pane hid itself before showing");
                return;
                }
            pane.FormClosed += delegate { Application.ExitThread(); };
            Application.Run();
            }
        }
}
