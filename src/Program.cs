/*
 * Runs a PowerShell script file against SharePoint and logs what it prints. Main reads
 * clearcache.ps1 from the executable's folder into one string and lifts the execution policy for
 * the process. It then runs the SharePoint snap-in load, the script text and Out-String in a new
 * runspace. Each result is written to ResultInfo.txt with a timestamp and its type name.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Windows.Forms;
using System.IO;

namespace ClearCache_SP2013
{
    class Program
    {
        static void Main(string[] args)
        {
            string line;
            StringBuilder sb = new StringBuilder();
            StreamReader sr = new StreamReader(Path.GetDirectoryName(Application.ExecutablePath) + @"\clearcache.ps1");
            while((line=sr.ReadLine()) != null)
            {
                sb.AppendLine(line);
            }
            sr.Close();
            // This is a relative path, so the log lands in the current working directory, which
            // may not be the executable's folder that the script is read from.
            StreamWriter sw = new StreamWriter("ResultInfo.txt");
            StringBuilder sb2 = new StringBuilder();
            using (RunspaceInvoke invoker = new RunspaceInvoke())
            {
                invoker.Invoke("Set-ExecutionPolicy Unrestricted -Scope Process");
            }
            Runspace runspace = RunspaceFactory.CreateRunspace();
            runspace.Open();
            PowerShell powerShell = PowerShell.Create();
            powerShell.Runspace = runspace;
            powerShell.AddScript("Add-PsSnapin Microsoft.SharePoint.PowerShell");
            powerShell.AddScript(sb.ToString());
            // Out-String turns the script's results into formatted text, so the type name written
            // below is a string type.
            powerShell.AddCommand("Out-String");
            Collection<PSObject> outputObj = powerShell.Invoke();
            foreach (PSObject outputLine in outputObj)
            {
                if (outputLine != null)
                {
                    sb2.AppendLine("--------------------------------" + System.DateTime.Now + "--------------------------------");
                    sb2.AppendLine(outputLine.BaseObject.GetType().FullName);
                    sb2.AppendLine(outputLine.BaseObject.ToString() + "\n");
                    sw.WriteLine(sb2.ToString());
                }
            }
            sw.Close();
            runspace.Close();
        }
    }
}
