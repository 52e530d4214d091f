using Microsoft.Win32;
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using norlerix.functions;

namespace norlerix {
    public partial class MainWindow : System.Windows.Window {
        /// <summary>
        /// Declare main window variables
        /// </summary>
        bool bValidSim;                                                         //boolean for valid sim
        /// <summary>
        /// This is set by getAppCheckUpdate and is true only when the service returned a build that
        /// differs from the running one.
        /// </summary>
        bool bValid = false;                                                    //valid check or need for updates
        bool bCheckFailed = false;                                              //the update check raised an error
        string strUpdateUrl;                                                    //handles the url for updates
        string strUpdateVersion;                                                //holds the update version
        DataView myDV;                                                          //defines the dataview
        //dialogs and controls
        System.Windows.Forms.Timer myStart;                                    //timer for startup
        System.ComponentModel.BackgroundWorker wrkInstall;                      //defines the install background worker
        install myInstall;                                                      //sets up the installation functions
        folder myFolder;                                                        //declare folder functions
        searchapplication myApp;                                                //declares search application functions
        settings mySet;                                                         //declares settings functions
        startapplication myFlyNow;                                              //declares starting application functions
        controls.splashcloud myCloud;                                           //splash cloud screen
        controls.alert myAlert;                                                 //setup alert control
        controls.dialog myDialog;                                               //setup dialog control
        controls.selection mySelect;                                            //setup selection window
        controls.titlebar myTitleBar;                                           //title screen control

        /// <summary>
        /// Initialize the application.
        /// </summary>
        public MainWindow() {
            InitializeComponent();                                              //Initialize components
            initSplashScreen();                                                 //initialized the splash screen
            //setup the start timer
            myStart = new System.Windows.Forms.Timer();
            // 10000 ms, so the splash screen shows for 10 seconds before the main UI is built.
            myStart.Interval = 10000;
            myStart.Enabled = true;
            myStart.Tick += new EventHandler(myStart_Tick);
            //initialize the background worker
            wrkInstall = new System.ComponentModel.BackgroundWorker();
            wrkInstall.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wrkInstall_DoWork);
            wrkInstall.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wrkInstall_RunWorkerCompleted);
            //setup defaults
            globalsettings.DeleteShader = false;
            globalsettings.EnableCloudSize = false;
        }
        /// <summary>
        /// Close the splash screen.
        /// </summary>
        private void myStart_Tick(System.Object sender, EventArgs e) {
            // The timer is disabled first so closeSplashScreen runs exactly once.
            myStart.Enabled = false;
            closeSplashScreen();
        }
        /// <summary>
        /// Move the entire screen using the mouse.  This is used when there is no window border.
        /// </summary>
        private void rextexturedirect_MouseDown(object sender, MouseButtonEventArgs e) {
            // DragMove throws unless the left button is down, so other buttons are ignored here.
            if (e.LeftButton == MouseButtonState.Pressed) {
                this.DragMove();
            }
        }
        /// <summary>
        /// After showing the alert window, close the window.
        /// </summary>
        private void myAlert_GoCancel(object sender, EventArgs e) {
            ((controls.alert)sender).Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Close the application when the user clicks the close button.
        /// </summary>
        private void myTitleBar_GoClose(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Minimize the application when the user clicks the minimize button.
        /// </summary>
        private void myTitleBar_GoMin(object sender, EventArgs e) {
            WindowState = System.Windows.WindowState.Minimized;
        }
        /// <summary>
        /// User clicks the "Go" button, so update global settings and show selection window.
        /// </summary>
        private void mySelect_GoInstall(object sender, EventArgs e) {
            // These values are copied to globalsettings because the background worker reads them
            // from there, not from the control.
            globalsettings.Category = mySelect.Category;
            globalsettings.Selected = mySelect.Selected;
            initDialog();
        }
        /// <summary>
        /// Prompt the user and start the instalation process.
        /// </summary>
        private void myDialog_GoOK(object sender, EventArgs e) {
            // The dialog is hidden before the worker starts. RunWorkerAsync throws if an install
            // is already running.
            myDialog.Visibility = Visibility.Hidden;
            initAlert();
            myAlert.Header = "Please Wait!";
            myAlert.Message = "Please wait as we install your textures.  This could take a several minutes.";
            myAlert.ShowProgressBar = false;
            myAlert.ShowCancelButton = false;
            myAlert.ShowOKButton = false;
            myAlert.ShowWarning = false;
            // The "Please Wait" alert has no buttons, so it stays up until the worker completes.
            wrkInstall.RunWorkerAsync();
        }
        /// <summary>
        /// User clicking the cancel button.
        /// </summary>
        private void myDialog_GoCancel(object sender, EventArgs e) {
            myDialog.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Once the textures are installed, prompt the user to see if they want to fly and then start the flight simulator.
        /// </summary>
        private void wrkInstall_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            myAlert.Visibility = Visibility.Hidden;
            // An install that failed has already written its error to errorlog.txt.
            if (e.Error != null) {
                initErrorMessages("Your textures could not be installed.  Please see errorlog.txt for details.");
            } else {
                initFlyNow();
            }
        }
        /// <summary>
        /// Install the selected textures in the background.
        /// </summary>
        private void wrkInstall_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            myInstall = new install();
            myInstall.installIndividualFiles(globalsettings.Category, globalsettings.Selected);
        }
        /// <summary>
        /// Check the system for updates.
        /// </summary>
        private void cmdUpdates_MouseDown(object sender, MouseButtonEventArgs e) {
            // getAppCheckUpdate shows its own alert when an update exists. When it returns false,
            // the user is told the version is up to date, or that the check failed.
            if (!getAppCheckUpdate()) {
                initAlert();
                myAlert.Header = "Checking for Updates";
                myAlert.Message = bCheckFailed ? "We could not check for updates.  Please try again later.  Click OK to continue." : "Your version of TELRETIA Soft Clouds is up to date.  Click OK to continue.";
                myAlert.ShowCancelButton = false;
                myAlert.ShowWarning = true;
                myAlert.ShowOKButton = true;
                myAlert.GoOK += new System.EventHandler(myAlert_GoCancel);
            }
        }
        /// <summary>
        /// If the user hovers over the button, show the rollover image.
        /// </summary>
        private void cmdUpdates_MouseEnter(object sender, MouseEventArgs e) {
            cmdUpdates.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(getFolder() + "\\images\\check_update_roll.png"));
        }
        /// <summary>
        /// If the user hovers off the button, go back to the original image.
        /// </summary>
        private void cmdUpdates_MouseLeave(object sender, MouseEventArgs e) {
            cmdUpdates.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(getFolder() + "\\images\\check_update.png"));
        }
        /// <summary>
        /// If the user clicks the "OK" button, launch the browser to the correct location.
        /// </summary>
        private void myAlert_GoOKCheckUpdates(System.Object sender, EventArgs e) {
            //process the user clicking "OK" button on the updated software box.
            ((controls.alert)sender).Visibility = Visibility.Hidden;
            // When a beta code is required, the value typed into the alert must match the code
            // returned by the update service exactly.
            if (globalsettings.ReqBetaCode) {
                if (((controls.alert)sender).BetaCode == globalsettings.BetaCode) {
                    // The application closes after opening the download page, so that the update
                    // can replace the running files.
                    startUpdateUrl();
                    this.Close();
                } else {
                    initAlert();
                    myAlert.Header = "We're Sorry!";
                    myAlert.Message = "You do not have permission to download that build.";
                    myAlert.ShowCancelButton = false;
                    myAlert.ShowOKButton = true;
                    myAlert.ShowBetaCode = false;
                    myAlert.ShowProgressBar = false;
                    myAlert.ShowWarning = true;
                    myAlert.GoOK += new System.EventHandler(myAlert_GoCancel);
                }
            } else {
                startUpdateUrl();
                this.Close();
            }
        }
        /// <summary>
        /// Start the appropriate version of the flight simulator.
        /// </summary>
        private void myAlert_GoOKStartFlightSimulator(System.Object sender, EventArgs e) {
            myAlert.Visibility = Visibility.Hidden;
            // Only the first true flag is honored, in the order FSX, P3D, P3D2, P3D3. If none is
            // set, no simulator starts but the window still closes.
            myFlyNow = new startapplication();
            if (globalsettings.RunFSX) {
                myFlyNow.startFSX();
            } else if (globalsettings.RunP3D) {
                myFlyNow.startP3D();
            } else if (globalsettings.RunP3D2) {
                myFlyNow.startP3D2();
            } else if (globalsettings.RunP3D3) {
                myFlyNow.startP3D3();
            }
            this.Close();
        }
        /// <summary>
        /// Close all visible windows
        /// </summary>
        private void resetWindows() {
            try {
                myDialog.Visibility = Visibility.Hidden;
            } catch { }
            try {
                myAlert.Visibility = Visibility.Hidden;
            } catch (Exception) { }
            try {
                mySelect.Visibility = Visibility.Hidden;
            } catch (Exception) { }
        }
        /// <summary>
        /// Default to initialized screen
        /// </summary>
        private void initSplashScreen() {
            // The window stays invisible until closeSplashScreen fades it in.
            this.Opacity = 0;
            myCloud = new controls.splashcloud();
            myCloud.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Close the splash screen, and default the rest of applciation.
        /// </summary>
        private void closeSplashScreen() {
            DoubleAnimation myAnimation = new DoubleAnimation();
            myAnimation.From = 0;
            myAnimation.To = 100;
            // "0:2:0" parses as hours:minutes:seconds, which is a two-minute fade.
            myAnimation.Duration = TimeSpan.Parse("0:2:0");
            this.BeginAnimation(Window.OpacityProperty, myAnimation);
            Rect rect = SystemParameters.WorkArea;
            // On work areas shorter than 864 pixels, only the height is set, to the work area less
            // 100. The Viewbox then scales the 1152x864 grid down while keeping its proportions.
            if (rect.Height < 864) {
                boxRes.Height = SystemParameters.WorkArea.Height - 100;         // Set  the height and width of the layer
                this.WindowStartupLocation = WindowStartupLocation.Manual;
            } else {
                boxRes.Height = 864;
                boxRes.Width = 1152;
            }
            myCloud.Close();
            initTitleBar();
            //read settings
            mySet = new settings();
            // Settings must be loaded before InitialSetup is read, because loadSettings is what
            // sets it.
            mySet.loadSettings();
            if (globalsettings.InitialSetup) {
                myApp = new searchapplication();
                myApp.setTELRETIAPath();
            }
            // resetWindows runs before initSelect, so at this point mySelect may still be null,
            // which its guard absorbs.
            resetWindows();
            initSelect();
            mySelect.Category = "cumulus";                                      //default window to cumulus selections
            mySelect.loadData();                                                //load data for category
            // This runs last so that an update alert is added after the selection control and
            // appears above it in the grid.
            getAppCheckUpdate();                                                //check for updates in the background and add url
        }
        /// <summary>
        /// Initialize alert window.
        /// </summary>
        private void initAlert() {
            // Each call adds a new alert to the grid. Earlier alerts stay as children, and the
            // field points only at the newest one.
            myAlert = new controls.alert();
            myAlert.Margin = new Thickness(0, 0, 0, 0);
            myAlert.MessageFont = 18;
            myAlert.ShowBetaCode = false;
            // Every alert's cancel button just hides that alert. Callers attach their own GoOK
            // handler after this.
            myAlert.GoCancel += new System.EventHandler(myAlert_GoCancel);
            frmMain.Children.Add(myAlert);
        }
        /// <summary>
        /// Initialize Dialog window.
        /// </summary>
        private void initDialog() {
            myDialog = new controls.dialog();
            myDialog.Margin = new Thickness(0, 0, 0, 0);
            myDialog.loadData();
            myDialog.GoCancel += new System.EventHandler(myDialog_GoCancel);
            myDialog.GoOK += new System.EventHandler(myDialog_GoOK);
            frmMain.Children.Add(myDialog);
        }
        /// <summary>
        /// Initialize Select window.
        /// </summary>
        private void initSelect() {
            mySelect = new controls.selection();
            // The -15 top margin shifts the selection control up 15 units within the grid.
            mySelect.Margin = new Thickness(0, -15, 0, 0);
            mySelect.GoInstall += new System.EventHandler(mySelect_GoInstall);
            frmMain.Children.Add(mySelect);
        }
        /// <summary>
        /// Initialize titlebar window.
        /// </summary>
        private void initTitleBar() {
            myTitleBar = new controls.titlebar();
            myTitleBar.Margin = new Thickness(0, 0, 0, 0);
            myTitleBar.GoClose += new System.EventHandler(myTitleBar_GoClose);
            myTitleBar.GoMin += new System.EventHandler(myTitleBar_GoMin);
            frmMain.Children.Add(myTitleBar);
        }
        /// <summary>
        /// Initialize generic error messages.
        /// </summary>
        private void initErrorMessages(string strMessage) {
            initAlert();
            myAlert.Header = "Oops!";                                           //Alert window title
            myAlert.Message = strMessage;                                       //Alert window message
            myAlert.ShowProgressBar = false;
            myAlert.ShowCancelButton = false;
            myAlert.ShowOKButton = true;
            myAlert.ShowWarning = true;
            myAlert.GoOK += new System.EventHandler(myAlert_GoCancel);
        }
        /// <summary>
        /// Setup and show alert message to start the flight simulator.
        /// </summary>
        private void initFlyNow() {
            initAlert();
            myAlert.Header = "Success - Fly Now!";                              //Alert window title
            //set message based on selected application
            if (globalsettings.RunFSX) {
                myAlert.Message = "Your textures have been successfully installed.\n\nWould you like to start Microsoft's Flight Simulator now?  Click OK to start Flight Simulator and TELRETIA will be closed.";
            } else if (globalsettings.RunP3D) {
                myAlert.Message = "Your textures have been successfully installed.\n\nWould you like to start Lockheed Martin's Prepar3D now?  Click OK to start Flight Simulator and TELRETIA will be closed.";
            } else if (globalsettings.RunP3D2) {
                myAlert.Message = "Your textures have been successfully installed.\n\nWould you like to start Lockheed Martin's Prepar3D v2 now?  Click OK to start Flight Simulator and TELRETIA will be closed.";
            } else if (globalsettings.RunP3D3) {
                myAlert.Message = "Your textures have been successfully installed.\n\nWould you like to start Lockheed Martin's Prepar3D v3 now?  Click OK to start Flight Simulator and TELRETIA will be closed.";
            }

            myAlert.ShowProgressBar = false;
            myAlert.ShowCancelButton = true;
            myAlert.ShowOKButton = true;
            myAlert.ShowWarning = true;
            myAlert.GoOK += new System.EventHandler(myAlert_GoOKStartFlightSimulator);
        }

        /// <summary>
        /// Get and return the folder.
        /// </summary>
        private string getFolder() {
            myFolder = new folder();
            return myFolder.getFolder();
        }

        /// <summary>
        /// Open the update download location in the browser when it is a web address.
        /// </summary>
        private void startUpdateUrl() {
            Uri myUri;
            // The URL comes from the update service, so only absolute http or https addresses are
            // opened. Anything else is ignored, but the caller still closes the window.
            if (Uri.TryCreate(strUpdateUrl, UriKind.Absolute, out myUri) && (myUri.Scheme == Uri.UriSchemeHttp || myUri.Scheme == Uri.UriSchemeHttps)) {
                System.Diagnostics.Process.Start(myUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Check for the current application version to see if an update exists.
        /// </summary>
        private bool getAppCheckUpdate() {
            try {
                bValid = false;
                bCheckFailed = false;
                using (norlerix.com.rexwebservices.www.rexdirect oTELRETIADirect = new com.rexwebservices.www.rexdirect()) {
                    // The first argument must match the version string compared below, or every
                    // row will look like an update.
                    myDV = new DataView(oTELRETIADirect.getREXDIRECTCurrentBuild("4.3.2016.0928", "11").Tables["Table"]);
                    // An alert is created for every row that differs, so several rows stack
                    // several alerts. The URL and beta settings come from the last such row.
                    foreach (DataRowView dvDataRow in myDV) {
                        if ("4.3.2016.0928" != dvDataRow["upgradebuild"].ToString()) {
                            bValid = true;
                            strUpdateUrl = dvDataRow["downloadurl"].ToString();
                            strUpdateVersion = dvDataRow["upgradebuild"].ToString();
                            // Convert.ToBoolean accepts only "True" or "False" in any letter case.
                            // It throws on other text, which lands in the catch after this row's
                            // URL has already been stored.
                            globalsettings.ReqBetaCode = Convert.ToBoolean(dvDataRow["beta"].ToString());
                            globalsettings.BetaCode = dvDataRow["betacode"].ToString();
                            initAlert();
                            myAlert.Header = "Checking for Updates";
                            myAlert.Message = "You need to update to version " + strUpdateVersion + ".  Click OK to update your version of TELRETIA Soft Clouds.";
                            myAlert.ShowCancelButton = true;
                            myAlert.ShowOKButton = true;
                            myAlert.GoOK += new System.EventHandler(myAlert_GoOKCheckUpdates);
                            myAlert.ShowProgressBar = false;
                            myAlert.ShowWarning = true;
                            myAlert.ShowBetaCode = globalsettings.ReqBetaCode;
                        }
                    }
                }
            } catch {
                bValid = false;
                bCheckFailed = true;
            }
            return bValid;
        }
    }
}
