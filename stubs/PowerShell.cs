// Stand-in for Windows PowerShell, which Mono lacks: hands each pipeline on to pwsh.
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Management.Automation.Runspaces;
using System.Text;

namespace System.Management.Automation
{
    public class PSObject
    {
        public object BaseObject { get; set; }
    }

    public class PowerShell
    {
        // Commands of a Windows SharePoint server do nothing here.
        private string pipeline = "function Set-ExecutionPolicy {}; function Add-PSSnapin {}; function Stop-Service {}; function Start-Service {}; ";
        private string pipe = "";

        public Runspace Runspace { get; set; }

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PowerShell AddScript(string script)
        {
            return AddCommand("& {" + script + "}");
        }

        public PowerShell AddCommand(string command)
        {
            pipeline += pipe + command;
            pipe = " | ";
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            ProcessStartInfo info = new ProcessStartInfo("pwsh", "-NoProfile -OutputFormat Text -EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes(pipeline)));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Gives one PSObject holding all of pwsh's text output as a single string, unlike
                // PowerShell, which gives one PSObject per object the pipeline writes.
                return new Collection<PSObject> { new PSObject { BaseObject = output } };
            }
        }
    }
}

namespace System.Management.Automation.Runspaces
{
    public class RunspaceInvoke : IDisposable
    {
        public void Invoke(string script)
        {
            PowerShell.Create().AddScript(script).Invoke();
        }

        public void Dispose()
        {
        }
    }

    public class Runspace
    {
        /// <summary>
        /// Does nothing in this stub, unlike PowerShell, where opening prepares the runspace's
        /// session.
        /// </summary>
        public void Open()
        {
        }

        public void Close()
        {
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace()
        {
            return new Runspace();
        }
    }
}
