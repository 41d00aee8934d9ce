/*
 * Drives an unattended slide presentation from the speed trackbar and the move-count box. On
 * Start, the form turns those two values into a CSV script text, saves them as user settings, and
 * hands the script to a BackgroundWorker that replays it row by row through ScriptFunctions. The
 * script switches away with ALT+TAB and then alternates a wait with a Down key press, which the
 * newly focused window receives. Settings are loaded back into the controls on Load. Activating
 * this form while the worker is busy requests cancellation, which the worker checks before each
 * pass and each row. The start button is disabled at launch and re-enabled in RunWorkerCompleted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using AutoPresentation.Properties;

namespace AutoPresentation
{
    /// <summary>
    /// The main form of the application.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Not read anywhere; the persisted setting and the designer value supply the
        /// defaults that are used.
        /// </summary>
        private const int DefaultNumberPages = 20;
        /// <summary>
        /// Used by MainForm_Load when the stored speed cannot be applied to the trackbar.
        /// </summary>
        private const int DefaultPresentingSpeed = 5;

        /// <summary>
        /// Fallback move count for CreateConfigurationFile; MainForm_Load also uses it when stored
        /// settings cannot be applied.
        /// </summary>
        private const int DefaultNumberMovesPerPage = 20;
        private const int DefaultInternetSpeed = 20;
        /// <summary>
        /// Milliseconds per trackbar step: a trackbar value of 5 becomes a 500 ms wait between Down
        /// presses, and dividing by it again gives back 5 for the stored setting.
        /// </summary>
        private const int TimeDelayFactor = 100;

        /// <summary>
        /// Script text produced by CreateConfigurationFile and handed to the worker by the start
        /// button; it starts empty and keeps its previous value whenever a later generation returns
        /// early.
        /// </summary>
        private string configurationFileContents;

        /// <summary>
        /// Working directory captured once at construction; the help button resolves Help.pdf
        /// against it, so a later change of the current directory does not move that lookup.
        /// </summary>
        private string mainDirectory;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage mainTabPage;
        private System.Windows.Forms.TabPage advancedTabPage;
        private System.Windows.Forms.TabPage helpTabPage;
        private BelteLinWebLinkControlApplication.WebLinkControl webLinkControl1;
        private System.Windows.Forms.Button startPresentingButton;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button viewHelpButton;
        private System.Windows.Forms.TrackBar presentingSpeedTrackBar;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox numberMovesTextBox;
        private System.Windows.Forms.Label label5;

        public MainForm()
        {
            this.InitializeComponent();

            // Setup the paths of the required configuration/working files
            this.mainDirectory = Environment.CurrentDirectory;

            this.configurationFileContents = "";
        }

        /// <summary>
        /// Only the move count can fail. The trackbar value is always an integer within its range,
        /// so it needs no check.
        /// </summary>
        private bool ValidateParameters()
        {
            // Validate all parameters
            // Check that numberMoves textbox contains valid integer
            try
            {
                // Only the exception matters here; the parsed value is discarded and parsed again
                // in CreateConfigurationFile. Zero or negative counts pass this check and produce
                // a script with no Down presses.
                Convert.ToInt32(this.numberMovesTextBox.Text);
            }
            catch
            {
                MessageBox.Show("Error: enter a valid integer number for \"Number of moves\".");
                return false;
            }

            // All parameters validated successfully
            return true;
        }

        /// <summary>
        /// Builds the script: the first row holds the delay in ms, the second the move count, then
        /// a 200 ms wait, one ALT+TAB, and one Wait/Down pair per move. With trackbar 5 and 3 moves
        /// the rows are 500, 3, Wait,200, SendKeys "%{tab}", then Wait,500 and SendKeys "{down}"
        /// three times. The two leading numeric rows match no keyword in DoWork, so they are
        /// skipped when played.
        /// </summary>
        private void CreateConfigurationFile()
        {
            // Create a configuration based on various user selected parameters.
            int presentingSpeed = this.presentingSpeedTrackBar.Value * MainForm.TimeDelayFactor;  // Time delay after moving mouse between pages
            int numberMoves = MainForm.DefaultNumberMovesPerPage;

            // Check that numberMoves textbox contains valid integer
            try
            {
                numberMoves = Convert.ToInt32(this.numberMovesTextBox.Text);
            }
            catch
            {
                MessageBox.Show("Error: enter a valid integer number for \"Number of moves\".");
                return;
            }

            try
            {
                // Construct contents of configuration file
                string fileConfiguration = presentingSpeed + "\r\n";
                fileConfiguration += numberMoves + "\r\n";

                // At this point the file (or other required window) should be focussed/open
                fileConfiguration += "Wait,200\r\n";

                // In SendKeys % stands for ALT, so this presses ALT+TAB to move focus away from
                // this form before any Down key is sent.
                fileConfiguration += "SendKeys,\"%{tab}\"\r\n";
                for (int i = 0; i < numberMoves; i++)
                {
                    fileConfiguration += "Wait," + presentingSpeed + "\r\n";
                    fileConfiguration += "SendKeys,\"{down}\"\r\n";
                }

                // The script is stored before the settings are touched, so the worker still
                // receives it if saving throws. The speed is saved in trackbar units (500 / 100 =
                // 5) so MainForm_Load can assign it straight back.
                this.configurationFileContents = fileConfiguration;

                // Store the selected user settings (to make them persistent) using the Settings class
                Settings.Default.PresentingSpeed = presentingSpeed / MainForm.TimeDelayFactor;
                Settings.Default.NumberMovesPerPage = numberMoves;
                // Persists both user-scoped values so they are restored on the next MainForm_Load.
                Settings.Default.Save();

            }
            catch (Exception)
            {
                MessageBox.Show("An error has occured during presenting.");
            }

        }

        /// <summary>
        /// Order matters: validate, prompt the user to bring up the presentation window, disable
        /// the button, build the script, then start the worker.
        /// </summary>
        private void startPresentingButton_Click(object sender, EventArgs e)
        {
            // Check user parameters are valid before continuing.
            bool continuePresenting = this.ValidateParameters();
            if (!continuePresenting)
            {
                return;
            }

            // Play the contents of the configuration file

            // Open the file that will be played on 
            MessageBox.Show("Please open the presentation window and then click Ok.");

            try
            {
                // Disable the start presenting button while working
                this.startPresentingButton.Enabled = false;
                // Processes pending messages so the disabled state of the button is painted before
                // the script is built.
                Application.DoEvents();

                this.CreateConfigurationFile();

                // Can run script in background
                // The wrapped object is unused; DoWork reads only the two properties set below.
                BackgroundScriptExecutionArguments args = new BackgroundScriptExecutionArguments(new object());

                args.ScriptToExecute = this.configurationFileContents;
                // One pass of the script; DoWork checks for cancellation before each pass and
                // before each row.
                args.NumberRepeats = 1;

                // Launch the background worker.
                this.backgroundWorker1.RunWorkerAsync(args);
            }
            catch (Exception)
            {
                MessageBox.Show("An error has occured during presenting.");
            }

        }

        /// <summary>
        /// Restores the last saved speed and move count. Assigning a stored speed outside the
        /// trackbar range of 0 to 40 throws, and the catch then resets both controls to the
        /// constants.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                int presentingSpeed = Settings.Default.PresentingSpeed;
                int numberMoves = Settings.Default.NumberMovesPerPage;

                // Setting the controls after checking the validity of the parameters.
                this.presentingSpeedTrackBar.Value = presentingSpeed;
                this.numberMovesTextBox.Text = numberMoves + "";
            }
            catch
            {
                // Reset values to defaults ...
                this.presentingSpeedTrackBar.Value = MainForm.DefaultPresentingSpeed;
                this.numberMovesTextBox.Text = MainForm.DefaultNumberMovesPerPage + "";
            }

        }

        /// <summary>
        /// Showing this form again while a presentation runs requests cancellation. The worker
        /// honours it only at its next check, so a Wait row that is in progress still sleeps to its
        /// end.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            if (this.backgroundWorker1.IsBusy)
            {
                this.backgroundWorker1.CancelAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread. If CsvClass fails to load the script, a message is shown and
        /// the work ends. In each row the first cell selects the ScriptFunctions call and the later
        /// cells are its arguments, while rows with an unknown first cell, such as the two numeric
        /// header rows, are skipped. A row that throws shows its index and stops the current pass.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Retrieve background worker arguments, get script and repeats.
            BackgroundScriptExecutionArguments args = e.Argument as BackgroundScriptExecutionArguments;
            string script = args.ScriptToExecute;
            int numberRepeats = args.NumberRepeats;

            // Load script from string (csv format)

            CsvClass csvData = null;
            try
            {
                csvData = new CsvClass();
                csvData.LoadCsvDataFromString(script);
            }
            catch
            {
                MessageBox.Show("An error occurred while loading the configuration to play.");
                return;
            }

            // Iterate as many times as required by the input argument
            for (int iterationNumber = 0; iterationNumber < numberRepeats; iterationNumber++)
            {

                // Checked before each pass, and return ends the work. The null and IsBusy tests
                // hold whenever DoWork runs, so the outcome rests on CancellationPending.
                if (this.backgroundWorker1 != null && this.backgroundWorker1.IsBusy && this.backgroundWorker1.CancellationPending)
                {
                    // abort it
                    return;
                }

                // Iterate through each row in the csv data.
                for (int i = 0; i < csvData.NumberRows; i++)
                {
                    // A cancel inside a pass only breaks the row loop; the check at the top of the
                    // next pass then returns.
                    if (this.backgroundWorker1 != null && this.backgroundWorker1.IsBusy && this.backgroundWorker1.CancellationPending)
                    {
                        // abort it
                        break;
                    }

                    try
                    {
                        // Check keywords
                        if (csvData.GetCsvData(i, 0) == ScriptFunctions.Comment_KeyWord)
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
                        MessageBox.Show("An error has occured on line " + i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether the script finished, was cancelled or
        /// stopped early. Minimizing, pausing 200 ms and restoring leaves the form in its normal
        /// window state.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.startPresentingButton.Enabled = true;

            this.WindowState = FormWindowState.Minimized;
            System.Threading.Thread.Sleep(200);
            this.WindowState = FormWindowState.Normal;
        }

        private void viewHelpButton_Click(object sender, EventArgs e)
        {
            // Forward to the shell to open the help pdf.
            try
            {
                // Process.Start with a document path lets the shell open Help.pdf with its
                // associated program; a missing file or a missing handler throws and shows the
                // message.
                System.Diagnostics.Process.Start(this.mainDirectory + "\\Help.pdf");
            }
            catch
            {
                MessageBox.Show("An error occured while loading the help file. Try re-installing the application.");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.mainTabPage = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.startPresentingButton = new System.Windows.Forms.Button();
            this.advancedTabPage = new System.Windows.Forms.TabPage();
            this.presentingSpeedTrackBar = new System.Windows.Forms.TrackBar();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.helpTabPage = new System.Windows.Forms.TabPage();
            this.viewHelpButton = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.numberMovesTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.webLinkControl1 = new BelteLinWebLinkControlApplication.WebLinkControl();
            this.tabControl1.SuspendLayout();
            this.mainTabPage.SuspendLayout();
            this.advancedTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.presentingSpeedTrackBar)).BeginInit();
            this.helpTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.mainTabPage);
            this.tabControl1.Controls.Add(this.advancedTabPage);
            this.tabControl1.Controls.Add(this.helpTabPage);
            this.tabControl1.Location = new System.Drawing.Point(1, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(442, 385);
            this.tabControl1.TabIndex = 0;
            // 
            // mainTabPage
            // 
            this.mainTabPage.Controls.Add(this.label6);
            this.mainTabPage.Controls.Add(this.startPresentingButton);
            this.mainTabPage.Location = new System.Drawing.Point(4, 33);
            this.mainTabPage.Margin = new System.Windows.Forms.Padding(6);
            this.mainTabPage.Name = "mainTabPage";
            this.mainTabPage.Padding = new System.Windows.Forms.Padding(6);
            this.mainTabPage.Size = new System.Drawing.Size(434, 348);
            this.mainTabPage.TabIndex = 0;
            this.mainTabPage.Text = "Main";
            this.mainTabPage.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(87, 187);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(217, 48);
            this.label6.TabIndex = 16;
            this.label6.Text = "Note: Stop presenting by\r\nshowing this window.";
            // 
            // startPresentingButton
            // 
            this.startPresentingButton.Location = new System.Drawing.Point(91, 111);
            this.startPresentingButton.Name = "startPresentingButton";
            this.startPresentingButton.Size = new System.Drawing.Size(255, 36);
            this.startPresentingButton.TabIndex = 6;
            this.startPresentingButton.Text = "Start presenting";
            this.startPresentingButton.UseVisualStyleBackColor = true;
            this.startPresentingButton.Click += new System.EventHandler(this.startPresentingButton_Click);
            // 
            // advancedTabPage
            // 
            this.advancedTabPage.Controls.Add(this.numberMovesTextBox);
            this.advancedTabPage.Controls.Add(this.label5);
            this.advancedTabPage.Controls.Add(this.presentingSpeedTrackBar);
            this.advancedTabPage.Controls.Add(this.label4);
            this.advancedTabPage.Controls.Add(this.label3);
            this.advancedTabPage.Controls.Add(this.label2);
            this.advancedTabPage.Location = new System.Drawing.Point(4, 33);
            this.advancedTabPage.Margin = new System.Windows.Forms.Padding(6);
            this.advancedTabPage.Name = "advancedTabPage";
            this.advancedTabPage.Padding = new System.Windows.Forms.Padding(6);
            this.advancedTabPage.Size = new System.Drawing.Size(434, 348);
            this.advancedTabPage.TabIndex = 1;
            this.advancedTabPage.Text = "Advanced";
            this.advancedTabPage.UseVisualStyleBackColor = true;
            // 
            // presentingSpeedTrackBar
            // 
            this.presentingSpeedTrackBar.BackColor = System.Drawing.Color.White;
            this.presentingSpeedTrackBar.Location = new System.Drawing.Point(86, 228);
            this.presentingSpeedTrackBar.Maximum = 40;
            this.presentingSpeedTrackBar.Name = "presentingSpeedTrackBar";
            this.presentingSpeedTrackBar.Size = new System.Drawing.Size(255, 50);
            this.presentingSpeedTrackBar.TabIndex = 18;
            this.presentingSpeedTrackBar.Value = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(82, 204);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 20);
            this.label4.TabIndex = 17;
            this.label4.Text = "Faster";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(284, 205);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 20);
            this.label3.TabIndex = 16;
            this.label3.Text = "Slower";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(82, 170);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(163, 24);
            this.label2.TabIndex = 15;
            this.label2.Text = "Presenting speed:";
            // 
            // helpTabPage
            // 
            this.helpTabPage.Controls.Add(this.viewHelpButton);
            this.helpTabPage.Controls.Add(this.webLinkControl1);
            this.helpTabPage.Location = new System.Drawing.Point(4, 33);
            this.helpTabPage.Name = "helpTabPage";
            this.helpTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.helpTabPage.Size = new System.Drawing.Size(434, 348);
            this.helpTabPage.TabIndex = 2;
            this.helpTabPage.Text = "Help";
            this.helpTabPage.UseVisualStyleBackColor = true;
            // 
            // viewHelpButton
            // 
            this.viewHelpButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.viewHelpButton.Location = new System.Drawing.Point(92, 81);
            this.viewHelpButton.Name = "viewHelpButton";
            this.viewHelpButton.Size = new System.Drawing.Size(238, 36);
            this.viewHelpButton.TabIndex = 20;
            this.viewHelpButton.Text = "View help";
            this.viewHelpButton.UseVisualStyleBackColor = true;
            this.viewHelpButton.Click += new System.EventHandler(this.viewHelpButton_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // numberMovesTextBox
            // 
            this.numberMovesTextBox.Location = new System.Drawing.Point(253, 75);
            this.numberMovesTextBox.Name = "numberMovesTextBox";
            this.numberMovesTextBox.Size = new System.Drawing.Size(88, 29);
            this.numberMovesTextBox.TabIndex = 20;
            this.numberMovesTextBox.Text = "500";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(82, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(165, 24);
            this.label5.TabIndex = 19;
            this.label5.Text = "Number of moves:";
            // 
            // webLinkControl1
            // 
            this.webLinkControl1.Location = new System.Drawing.Point(92, 176);
            this.webLinkControl1.Name = "webLinkControl1";
            this.webLinkControl1.Size = new System.Drawing.Size(238, 82);
            this.webLinkControl1.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(443, 385);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Auto Presentation";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.tabControl1.ResumeLayout(false);
            this.mainTabPage.ResumeLayout(false);
            this.mainTabPage.PerformLayout();
            this.advancedTabPage.ResumeLayout(false);
            this.advancedTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.presentingSpeedTrackBar)).EndInit();
            this.helpTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
