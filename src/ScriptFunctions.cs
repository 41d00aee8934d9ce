using System;
using System.Windows.Forms;
using System.Drawing;


namespace AutoPresentation
{
    /// <summary>
    /// Functions used for executing the scripts from the csv file.
    /// </summary>
    public class ScriptFunctions
    {
        // Keywords for the functions
        public const string Comment_KeyWord = ";";
        /// <summary>
        /// Keywords are compared with == and are therefore case-sensitive. The first CSV field must
        /// match exactly.
        /// </summary>
        public const string Wait_KeyWord = "Wait";
        public const string LeftClick_KeyWord = "LeftClick";
        public const string RightClick_KeyWord = "RightClick";
        public const string Drag_KeyWord = "Drag";
        public const string SendKeys_KeyWord = "SendKeys";

        #region ---------------Private functions ---------------

        /// <summary>
        /// Function to send a left mouse click at a certain coordinate.
        /// </summary>
        /// <param name="location">The location to be clicked.</param>
        public static void SendLeftClick(Point location)
        {
            // Moves the real cursor first so the click lands at the intended point. The
            // coordinates given to mouse_event are relative moves, because no absolute flag is
            // set.
            Cursor.Position = location;
            // Casting to uint turns a negative coordinate into a large unsigned value.
            NativeWin32.mouse_event(NativeWin32.MOUSEEVENTF_LEFTDOWN, (uint)location.X, (uint)location.Y, 0, System.IntPtr.Zero);
            NativeWin32.mouse_event(NativeWin32.MOUSEEVENTF_LEFTUP, (uint)location.X, (uint)location.Y, 0, System.IntPtr.Zero);
        }

        /// <summary>
        /// Function to send a right mouse click at a certain coordinate.
        /// </summary>
        /// <param name="location">The location to be clicked.</param>
        public static void SendRightClick(Point location)
        {
            Cursor.Position = location;
            NativeWin32.mouse_event(NativeWin32.MOUSEEVENTF_RIGHTDOWN, (uint)location.X, (uint)location.Y, 0, System.IntPtr.Zero);
            NativeWin32.mouse_event(NativeWin32.MOUSEEVENTF_RIGHTUP, (uint)location.X, (uint)location.Y, 0, System.IntPtr.Zero);
        }

        /// <summary>
        /// Function to send a drag sequence (left mouse button down, put mouse at end position, left mouse button up) at a certain coordinate.
        /// </summary>
        /// <param name="startLocation">The start location of the drag operation.</param>
        /// <param name="endLocation">The end location of the drag operation.</param>
        public static void SendDrag(Point startLocation, Point endLocation)
        {
            // Press at the start point, pause, move, then release. Without the 100 ms pause some
            // targets may not register a drag.
            Cursor.Position = startLocation;
            NativeWin32.mouse_event(NativeWin32.MOUSEEVENTF_LEFTDOWN, (uint)startLocation.X, (uint)startLocation.Y, 0, System.IntPtr.Zero);
            System.Threading.Thread.Sleep(100);
            Cursor.Position = endLocation;
            NativeWin32.mouse_event(NativeWin32.MOUSEEVENTF_LEFTUP, (uint)endLocation.X, (uint)endLocation.Y, 0, System.IntPtr.Zero);
        }

        #endregion

        // Function to execute a macro file
        public static void ExecuteScript(string fileName)
        {
            // Load the CSV file table
            CsvClass csvData = null;
            try
            {
                // This constructor takes a file name, unlike the string-loading path MainForm
                // uses.
                csvData = new CsvClass(fileName);
            }
            catch
            {
                MessageBox.Show("An error occurred while loading the file to play.");
                return;
            }


            // Iterate through each row in the csv file.
            for (int i = 0; i < csvData.NumberRows; i++)
            {
                try
                {
                    // Check keywords

                    if (csvData.GetCsvData(i, 0) == Comment_KeyWord)
                    {
                        ScriptFunctions.Comment_Function(csvData.GetCsvData(i, 1));
                    }
                    else if (csvData.GetCsvData(i, 0) == ScriptFunctions.Wait_KeyWord)
                    {
                        ScriptFunctions.Wait_Function(csvData.GetCsvData(i, 1));
                    }
                    else if (csvData.GetCsvData(i, 0) == ScriptFunctions.LeftClick_KeyWord)
                    {
                        ScriptFunctions.LeftClick_Function(csvData.GetCsvData(i, 1), csvData.GetCsvData(i, 2));
                    }
                    else if (csvData.GetCsvData(i, 0) == ScriptFunctions.RightClick_KeyWord)
                    {
                        ScriptFunctions.RightClick_Function(csvData.GetCsvData(i, 1), csvData.GetCsvData(i, 2));
                    }
                    else if (csvData.GetCsvData(i, 0) == ScriptFunctions.SendKeys_KeyWord)
                    {
                        ScriptFunctions.SendKeys_Function(csvData.GetCsvData(i, 1));
                    }
                    else if (csvData.GetCsvData(i, 0) == ScriptFunctions.Drag_KeyWord)
                    {
                        ScriptFunctions.Drag_Function(csvData.GetCsvData(i, 1), csvData.GetCsvData(i, 2), csvData.GetCsvData(i, 3), csvData.GetCsvData(i, 4));
                    }
                }
                catch
                {
                    // Unlike the MainForm loop, an error here is reported and execution continues
                    // with the next row.
                    MessageBox.Show("An error has occured on line " + i);
                }
            }
        }

        // Simulation of Comment function in CLW
        /// <summary>
        /// This function does nothing but eliminates the requirement for a particular line to exist.
        /// </summary>
        /// <param name="comment">The commnet entered by the user.</param>
        /// <returns>Always true.</returns>
        public static bool Comment_Function(string comment)
        {
            // this function does nothing :-)
            return true;
        }

        // Simulation of Wait function of CLW
        /// <summary>
        /// This function waits for a certain number of milliseconds required to allow the application sufficient time for its actions.
        /// </summary>
        /// <param name="timeStr">A string containig the number of milliseconds to wait.</param>
        /// <returns>true if ok.</returns>
        public static bool Wait_Function(string timeStr)
        {
            // Convert.ToInt32 on null gives 0, while non-numeric text throws. A negative value
            // other than -1 makes Thread.Sleep throw, and -1 waits forever.
            int time = Convert.ToInt32(timeStr);
            System.Threading.Thread.Sleep(time);
            return true;
        }

        // Simulation of LeftClick function in CLW
        /// <summary>
        /// This function simulates a left mouse click at the required coordinate.
        /// </summary>
        /// <param name="xStr">A string containing the x coordinate of the point in the screen where the left mouse click will be performed.</param>
        /// <param name="yStr">A string containing the y coordinate of the point in the screen where the left mouse click will be performed.</param>
        /// <returns>true if ok.</returns>
        public static bool LeftClick_Function(string xStr, string yStr)
        {
            // Convert those coordinates into Points
            Point left = new Point(Convert.ToInt32(xStr), Convert.ToInt32(yStr));

            // Perform the actual virtual left click
            ScriptFunctions.SendLeftClick(left);

            return true;
        }

        // Simulation of RightClick function in CLW
        /// <summary>
        /// This function simulates a right mouse click at the required coordinate.
        /// </summary>
        /// <param name="xStr">A string containing the x coordinate of the point in the screen where the right mouse click will be performed.</param>
        /// <param name="yStr">A string containing the y coordinate of the point in the screen where the right mouse click will be performed.</param>
        /// <returns>true if ok.</returns>
        public static bool RightClick_Function(string xStr, string yStr)
        {
            // Convert those coordinates into Points
            Point right = new Point(Convert.ToInt32(xStr), Convert.ToInt32(yStr));

            // Perform the actual virtual right click
            ScriptFunctions.SendRightClick(right);

            return true;

        }

        /// <summary>
        /// This function simulates a drag operation with the left button from one position to another.
        /// </summary>
        /// <param name="xStartStr">A string containing the x coordinate of the point in the screen where the left mouse button will be pressed.</param>
        /// <param name="yStartStr">A string containing the y coordinate of the point in the screen where the left mouse button will be pressed.</param>
        /// <param name="xEndStr">A string containing the x coordinate of the point in the screen where the left mouse button will be released.</param>
        /// <param name="yEndStr">A string containing the y coordinate of the point in the screen where the left mouse button will be released.</param>
        /// <returns>true if ok.</returns>
        public static bool Drag_Function(string xStartStr, string yStartStr, string xEndStr, string yEndStr)
        {
            // All four coordinates are parsed before any mouse action, so a bad value causes no
            // partial drag.
            Point start = new Point(Convert.ToInt32(xStartStr), Convert.ToInt32(yStartStr));
            Point end = new Point(Convert.ToInt32(xEndStr), Convert.ToInt32(yEndStr));

            // Perform the actual virtual drag
            ScriptFunctions.SendDrag(start, end);

            return true;
        }

        // Simulation of SendKeys function in CLW
        /// <summary>
        /// Sends a string to the system keyboard.
        /// </summary>
        /// <remarks>
        /// You can use the following special representations of several keys on the keyboard to control it in a window:
        ///         and to display these keys in a message dialog box:
        /// {BACKSPACE}, {BS}, or {BKSP} {BREAK} {CAPSLOCK} {DELETE} or {DEL} {DOWN} {END} {ENTER} or ~ {ESC}
        /// {F1} ... {F16} {HELP} {HOME} {INSERT} or {INS} {LEFT} {NUMLOCK} {PGDN} {PGUP} {PRTSC} {RIGHT} {TAB} {UP}
        /// 
        /// To send multiple presses of the same key you can use
        /// the {key #} format.
        /// Example: {DOWN 50} (presses the down arrow 50 times.)
        /// Note: It is important that you include a space character between
        /// the key name and the number of times that you want the key to be
        /// pressed.
        /// 
        /// 
        /// To represent keys by combining each key with SHIFT, CONTROL, and ALT keys
        /// as following ( + stands for SHIFT, ^ for CONTROL, % for ALT )
        /// 
        /// TO SEND SHIFT+A, CONTROL+A, ALT+A KEY:
        /// 1. +a means SHIFT+A, 1
        /// 2 ^a means CONTROL+A, and 
        /// 3. %a means ALT+A 
        /// To SEND SHIFT+A, CONTROL+A, ALT+A+B KEY: 
        /// 1. +a{Left}  Press capital A and then Left Arrow key
        /// 2  ^a{Left}  Press "CONTROL+A" and then Left Arrow key
        /// 3. %ab{.}  Press "ALT+A" and then "b." key
        /// 
        /// TO TYPE MULTIPLE SHIFT+KEYS
        /// +(a{Left}{Left}) Press capital letter "A" and then Left Arrow key twice 
        /// </remarks>
        /// <param name="keysStr"></param>
        /// <returns></returns>
        public static bool SendKeys_Function(string keysStr)
        {
            // Returns false without sending anything when no quoted section is found.
            bool result = false;

            // Ignore all characters until we find the first "
            int start = keysStr.IndexOf('"');
            start = start + 1;
            int end = keysStr.LastIndexOf('"');
            if (end >= start)
            {
                string charactersToSend = keysStr.Substring(start, end - start);

                // SendWait blocks until the keys are processed by the target; braces, +, ^, % and
                // ~ have special meaning.
                System.Windows.Forms.SendKeys.SendWait(charactersToSend);

                result = true;
            }

            return result;

        }
    } // end class          

}
