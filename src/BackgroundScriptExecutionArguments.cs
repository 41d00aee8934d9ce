using System.ComponentModel;

namespace AutoPresentation
{
    /// <summary>
    /// Class for storing the arguments of the background worker used to 
    /// control the execution of a script (csv file format)
    /// </summary>
    public class BackgroundScriptExecutionArguments : DoWorkEventArgs
    {
        /// <summary>
        /// Plain text of the script in the row-per-line format built by MainForm.
        /// </summary>
        public string ScriptToExecute { get; set; }
        /// <summary>
        /// Number of full passes over the script. Zero or less runs nothing.
        /// </summary>
        public int NumberRepeats { get; set; }
        public BackgroundScriptExecutionArguments(object argument) : base (argument)
        {

        }
    }
}
